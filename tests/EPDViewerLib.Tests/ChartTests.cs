/*
 * Checks two static helpers of Chart against stub data series. RemovePrevious must cut every
 * series in the collection down to its points at or after the given X. GetRangeY must start a Y
 * range afresh at index zero and widen it for later indexes.
 */
using System.Collections.ObjectModel;
using System.Linq;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.RenderableSeries;
using Xunit;

namespace EPDViewerLib.Tests
{
    public class ChartTests
    {
        // The library's own line type holds a WPF colour, which cannot load under Mono.
        class Line : IRenderableSeries
        {
            public IDataSeries DataSeries { get; set; }
        }

        /// <summary>
        /// X is the point's index (0, 1, 2…) and Y comes from ys, so the X values and the positions
        /// in the series agree.
        /// </summary>
        static XyDataSeries<double, double> Series(params double[] ys)
        {
            var series = new XyDataSeries<double, double>(ys.Length);
            for (int i = 0; i < ys.Length; i++)
                series.Append(i, ys[i]);
            return series;
        }

        [Fact]
        public void RemovePreviousDropsPointsBeforeXFromEverySeries()
        {
            var kept = Series(Enumerable.Range(0, 10).Select(x => (double)x).ToArray());
            var emptied = Series(1, 2, 3);
            var data = new ObservableCollection<IRenderableSeries> { new Line { DataSeries = kept }, new Line { DataSeries = emptied } };

            // With X = 5, kept loses X 0 to 4 and keeps 5 to 9, while every point of emptied (X 0
            // to 2) lies before 5.
            Chart.RemovePrevious(data, 5);

            Assert.Equal(5, kept.Count);
            Assert.Equal(5.0, kept.XMin);
            Assert.Equal(0, emptied.Count);
        }

        [Fact]
        public void GetRangeYResetsAtIndexZeroAndWidensAfter()
        {
            // Chart.Min and Chart.Max are static, so each call builds on the range the call before
            // left.
            Chart.GetRangeY(Series(3, 7), 0);
            Chart.GetRangeY(Series(-2, 5), 1);
            // An empty series leaves the range as it was: [3, 7] widened by [-2, 5] gives [-2, 7].
            Chart.GetRangeY(Series(), 2);
            Assert.Equal((-2.0, 7.0), (Chart.Min, Chart.Max));

            Chart.GetRangeY(Series(-5, -1), 0);
            // Index zero drops the earlier range, and the test expects a Max of 0 although the
            // largest Y here is -1.
            Assert.Equal((-5.0, 0.0), (Chart.Min, Chart.Max));
        }
    }
}
