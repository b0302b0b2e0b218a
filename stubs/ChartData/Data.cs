// Stand-in for the chart library's data types (SciChart is served by no registry here): only the
// members that EPDViewerLib calls. No WPF type is used here, so these load under Mono; the
// controls that draw are in stubs/Controls.
using System;
using System.Collections.Generic;
using System.Linq;
using SciChart.Charting.Visuals;
using SciChart.Data.Model;

namespace SciChart.Data.Model
{
    public interface IRange
    {
        double Min { get; }
        double Max { get; }
    }

    public class DoubleRange : IRange
    {
        public DoubleRange() { }
        public DoubleRange(double min, double max)
        {
            Min = min;
            Max = max;
        }
        public double Min { get; set; }
        public double Max { get; set; }
    }
}

namespace SciChart.Charting.Visuals
{
    public interface ISciChartSurface
    {
        void ZoomExtents();
    }
}

namespace SciChart.Charting.Model.DataSeries
{
    public interface IDataSeries
    {
        /// <summary>
        /// The surface whose RenderableSeries holds this data; set by that surface.
        /// </summary>
        ISciChartSurface ParentSurface { get; set; }
    }

    public class XyDataSeries<TX, TY> : IDataSeries
        where TX : IComparable
        where TY : IComparable
    {
        private readonly List<TX> xValues;
        private readonly List<TY> yValues;

        public XyDataSeries(int capacity)
        {
            xValues = new List<TX>(capacity);
            yValues = new List<TY>(capacity);
        }

        public ISciChartSurface ParentSurface { get; set; }

        /// <summary>
        /// When set, the oldest points are dropped once more than this many are held.
        /// </summary>
        public int? FifoCapacity { get; set; }

        public int Count => xValues.Count;

        /// <summary>
        /// The bounds are null on an empty series.
        /// </summary>
        public IComparable XMin => Count > 0 ? (IComparable)xValues.Min() : null;

        public IComparable YMin => Count > 0 ? (IComparable)yValues.Min() : null;

        public IComparable YMax => Count > 0 ? (IComparable)yValues.Max() : null;

        public void Append(TX x, TY y)
        {
            xValues.Add(x);
            yValues.Add(y);
            if (FifoCapacity.HasValue && Count > FifoCapacity.Value)
                RemoveAt(0);
        }

        public void Update(int index, TY y)
        {
            yValues[index] = y;
        }

        public void RemoveAt(int index)
        {
            xValues.RemoveAt(index);
            yValues.RemoveAt(index);
        }

        /// <summary>
        /// The Y range of the points whose X lies within xRange; NaN bounds when none does.
        /// </summary>
        public IRange GetWindowedYRange(IRange xRange)
        {
            var ys = Enumerable.Range(0, Count)
                .Where(i => Convert.ToDouble(xValues[i]) >= xRange.Min && Convert.ToDouble(xValues[i]) <= xRange.Max)
                .Select(i => Convert.ToDouble(yValues[i]))
                .ToList();
            return ys.Count == 0 ? new DoubleRange(double.NaN, double.NaN) : new DoubleRange(ys.Min(), ys.Max());
        }
    }
}

namespace SciChart.Charting.Visuals.RenderableSeries
{
    public interface IRenderableSeries
    {
        SciChart.Charting.Model.DataSeries.IDataSeries DataSeries { get; set; }
    }
}
