/*
 * Widens owner in place so it also covers x, and returns owner.
 */
using SciChart.Data.Model;

namespace EPDViewerLib
{
    public static class IRangeExtensions
    {
        public static DoubleRange Update(this DoubleRange owner, DoubleRange x)
        {
            if (owner.Max < x.Max)
                owner.Max = x.Max;

            if (owner.Min > x.Min)
                owner.Min = x.Min;

            return owner;
        }
    }
}
