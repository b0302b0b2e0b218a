// Stand-in for the chart library's controls (SciChart is served by no registry here): nothing is
// drawn. Only the members that EPDViewerLib and its XAML use are here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Data.Model;

[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "SciChart.Charting.Visuals")]
[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "SciChart.Charting.Visuals.Axes")]

namespace SciChart.Charting.Visuals
{
    /// <summary>
    /// Holds the series, annotations and axes given to it. Its axes are its children, so they
    /// inherit its DataContext, and it is the ParentSurface of the data of each series it holds.
    /// </summary>
    public class SciChartSurface : Grid, ISciChartSurface
    {
        public static readonly DependencyProperty RenderableSeriesProperty = DependencyProperty.Register(nameof(RenderableSeries),
            typeof(ObservableCollection<IRenderableSeries>), typeof(SciChartSurface), new PropertyMetadata(null, OnRenderableSeriesChanged));

        public static readonly DependencyProperty AnnotationsProperty = DependencyProperty.Register(nameof(Annotations),
            typeof(AnnotationCollection), typeof(SciChartSurface));

        private NumericAxis xAxis;
        private NumericAxis yAxis;

        public SciChartSurface()
        {
            YAxes.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                    foreach (NumericAxis axis in e.NewItems)
                        Children.Add(axis);
            };
        }

        public ObservableCollection<IRenderableSeries> RenderableSeries
        {
            get { return (ObservableCollection<IRenderableSeries>)GetValue(RenderableSeriesProperty); }
            set { SetValue(RenderableSeriesProperty, value); }
        }

        public AnnotationCollection Annotations
        {
            get { return (AnnotationCollection)GetValue(AnnotationsProperty); }
            set { SetValue(AnnotationsProperty, value); }
        }

        public NumericAxis XAxis
        {
            get { return xAxis; }
            set { xAxis = Place(xAxis, value); }
        }

        public NumericAxis YAxis
        {
            get { return yAxis; }
            set { yAxis = Place(yAxis, value); }
        }

        public ObservableCollection<NumericAxis> YAxes { get; } = new ObservableCollection<NumericAxis>();

        /// <summary>
        /// Nothing is drawn, so there is no view to fit.
        /// </summary>
        public void ZoomExtents()
        {
        }

        private NumericAxis Place(NumericAxis old, NumericAxis axis)
        {
            if (old != null)
                Children.Remove(old);
            Children.Add(axis);
            return axis;
        }

        private static void OnRenderableSeriesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var surface = (SciChartSurface)d;
            if (e.OldValue is ObservableCollection<IRenderableSeries> old)
                old.CollectionChanged -= surface.SeriesChanged;
            if (e.NewValue is ObservableCollection<IRenderableSeries> series)
            {
                series.CollectionChanged += surface.SeriesChanged;
                surface.Adopt(series);
            }
        }

        private void SeriesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
                Adopt(e.NewItems.Cast<IRenderableSeries>());
        }

        private void Adopt(IEnumerable<IRenderableSeries> series)
        {
            foreach (var item in series.Where(x => x.DataSeries != null))
                item.DataSeries.ParentSurface = this;
        }
    }
}

namespace SciChart.Charting.Visuals.Axes
{
    public enum AxisAlignment
    {
        Left,
        Right
    }

    public class NumericAxis : FrameworkElement
    {
        public static readonly DependencyProperty VisibleRangeProperty = DependencyProperty.Register(nameof(VisibleRange),
            typeof(IRange), typeof(NumericAxis));

        public IRange VisibleRange
        {
            get { return (IRange)GetValue(VisibleRangeProperty); }
            set { SetValue(VisibleRangeProperty, value); }
        }

        /// <summary>
        /// Id and AxisAlignment are plain properties in this stub, unlike the library's axis, where
        /// they are dependency properties; here they can be set in XAML but cannot be the target of
        /// a binding.
        /// </summary>
        public string Id { get; set; }

        public AxisAlignment AxisAlignment { get; set; }
    }
}

namespace SciChart.Charting.Visuals.RenderableSeries
{
    public class FastLineRenderableSeries : IRenderableSeries
    {
        public Color Stroke { get; set; }
        public IDataSeries DataSeries { get; set; }
        public string YAxisId { get; set; }
    }
}

namespace SciChart.Charting.Visuals.Annotations
{
    public class AnnotationCollection : ObservableCollection<VerticalLineAnnotation>
    {
    }

    public enum LabelPlacement
    {
        Auto
    }

    public class AnnotationLabel
    {
        public LabelPlacement LabelPlacement { get; set; }
        public double FontSize { get; set; }
        public double RotationAngle { get; set; }
        public Brush Foreground { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// A plain object in this stub, unlike the library's annotation, which is a WPF control with
    /// dependency properties; none of these properties can be the target of a binding.
    /// </summary>
    public class VerticalLineAnnotation
    {
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; }
        public IComparable X1 { get; set; }
        public bool IsEditable { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public ObservableCollection<AnnotationLabel> AnnotationLabels { get; set; }
    }
}
