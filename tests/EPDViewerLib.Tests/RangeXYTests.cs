/*
 * Pins down how RangeXY turns data bounds into axis ranges and how a user zoom freezes them.
 */
using Xunit;

namespace EPDViewerLib.Tests
{
    public class RangeXYTests
    {
        [Fact]
        public void PadsDataAndKeepsASpanOfOne()
        {
            var range = new RangeXY();

            // SetY pads each side by a tenth of the span: 10..50 spans 40, so 4 is added each
            // side, giving 6..54.
            range.SetY("Y", 10, 50);
            Assert.Equal((6.0, 54.0), (range.Y.Min, range.Y.Max));
            range.SetY("Y", 0, 5);
            Assert.Equal((0.0, 6.0), (range.Y.Min, range.Y.Max));
            // Set adds no padding but keeps a span of at least one: 3..3.2 becomes 3..4, and
            // reversed bounds 5, 2 give 2..3.
            range.Set("X", 3, 3.2);
            Assert.Equal((3.0, 4.0), (range.X.Min, range.X.Max));
            range.Set("X", 5, 2);
            Assert.Equal((2.0, 3.0), (range.X.Min, range.X.Max));
            Assert.False(range.IsZooming);
        }

        [Fact]
        public void UserZoomFreezesRangesUntilReset()
        {
            var range = new RangeXY();
            range.Set("X", 0, 10);
            range.Set("Y2", 0, 10);

            // Setting LowerValue starts a zoom: X keeps the same object and Y2 ignores new data.
            range.LowerValue = 2;
            var zoomed = range.X;
            range.Set("X", 0, 20);
            range.Set("Y", 1, 5);
            range.Set("Y2", 0, 30);
            Assert.True(range.IsZooming);
            Assert.Same(zoomed, range.X);
            Assert.Equal((0.0, 10.0), (range.Y2.Min, range.Y2.Max));

            // Reset applies the latest X and Y data, yet Y2 keeps its old range until Reset2.
            range.Reset();
            Assert.False(range.IsZooming);
            Assert.Equal((0.0, 20.0), (range.X.Min, range.X.Max));
            Assert.Equal((1.0, 5.0), (range.Y.Min, range.Y.Max));
            Assert.Equal((0.0, 10.0), (range.Y2.Min, range.Y2.Max));

            range.Reset2();
            Assert.Equal((0.0, 30.0), (range.Y2.Min, range.Y2.Max));
        }
    }
}
