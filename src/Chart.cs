/*
 * Builds SciChart pieces for the viewer: vertical line annotations with a label, line series
 * tagged with a text Label, and helpers that find a tagged series, trim points from the front of
 * each series and gather a Y range over several series. The range lives in the static Min and Max
 * fields, which all callers share. GetRangeY must be called with index 0 first to reset them, then
 * once for each further series, before the fields are read.
 */
using SciChart.Charting.Visuals.RenderableSeries;
using SciChart.Charting.Visuals.Annotations;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;
using SciChart.Charting.Model.DataSeries;
using System;
using System.Linq;

namespace EPDViewerLib
{
    /// <summary>
    /// Line series that also carries a text Label, which GetLine searches on, and a RotationAngle.
    /// Both raise PropertyChanged so bindings can follow them.
    /// </summary>
    public class CustomFastLineRenderableSeries : FastLineRenderableSeries, INotifyPropertyChanged
    {
        private string label;
        private double rotationAngle = 0;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Assigns the value and then raises PropertyChanged with the caller's member name, even
        /// when the new value equals the old one.
        /// </summary>
        protected void SetProperty<T>(ref T property, T value, [CallerMemberName] string memberName = "")
        {
            property = value;
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(memberName));
        }
        public string Label
        {
            get
            {
                return label;
            }
            set
            {
                SetProperty(ref label, value);
            }
        }
        public double RotationAngle
        {
            get
            {
                return rotationAngle;
            }
            set
            {
                SetProperty(ref rotationAngle, value);
            }
        }
    }

    public class Chart
    {
        /// <summary>
        /// Running Y bounds written by GetRangeY; they are static, so every chart shares one pair.
        /// </summary>
        public static double Min;
        public static double Max;
        /// <summary>
        /// Fixed marker: IsEditable is false, unlike the overload without text, and the label shows
        /// the given text in the given color.
        /// </summary>
        public static VerticalLineAnnotation VerLine(Brush stroke, double x, Brush color, string text)
        {
            AnnotationLabel label = new AnnotationLabel
            {
                LabelPlacement = LabelPlacement.Auto,
                FontSize = 12,
                RotationAngle = 0,
                Foreground = color,
                Text = text
            };
            VerticalLineAnnotation line = new VerticalLineAnnotation()
            {
                Stroke = stroke,
                StrokeThickness = 1,
                X1 = x,
                IsEditable = false,
                VerticalAlignment = VerticalAlignment.Stretch,
                AnnotationLabels = new ObservableCollection<AnnotationLabel>()
                            { label }
            };
            return line;
        }
        /// <summary>
        /// Same marker with empty label text, but left editable (IsEditable true).
        /// </summary>
        public static VerticalLineAnnotation VerLine(Brush stroke, double x, Brush color)
        {
            AnnotationLabel label = new AnnotationLabel
            {
                LabelPlacement = LabelPlacement.Auto,
                FontSize = 12,
                RotationAngle = 0,
                Foreground = color,
            };
            VerticalLineAnnotation line = new VerticalLineAnnotation()
            {
                Stroke = stroke,
                StrokeThickness = 1,
                X1 = x,
                IsEditable = true,
                VerticalAlignment = VerticalAlignment.Stretch,
                AnnotationLabels = new ObservableCollection<AnnotationLabel>()
                            { label }
            };
            return line;
        }
        public static CustomFastLineRenderableSeries FastLine(string label, Color stroke, IDataSeries series)
        {
            return new CustomFastLineRenderableSeries()
            {
                Label = label,
                Stroke = stroke,
                DataSeries = series
            };
        }


        /// <summary>
        /// Index 0 restarts the bounds at Min = Double.MaxValue and Max = 0, so the resulting Max
        /// is never below zero; after that each call only widens them. Example: YMin -2 and YMax 5
        /// at index 0 give Min -2 and Max 5; YMin 1 and YMax 8 at index 1 then give Min -2 and Max
        /// 8.
        /// </summary>
        public static void GetRangeY(XyDataSeries<double, double> series, int index)
        {
            if(index == 0)
            {
                Min = Double.MaxValue;
                Max = 0;
            }
            // A bound is used only when it holds a boxed double; otherwise it is left unchanged.
            if(series.YMax is double max)
            {
                if (max > Max)
                    Max = max;
            }
            if(series.YMin is double min)
            {
                if (min < Min)
                    Min = min;
            }
        }
        /// <summary>
        /// Returns the first series of the custom line type whose Label matches, or null.
        /// </summary>
        public static CustomFastLineRenderableSeries GetLine(ObservableCollection<IRenderableSeries> data, string label)
        {
            // A series of another type compares as a null Label, so a null label can match it, and
            // the final cast then returns null.
            if (data != null && data.Count > 0 && data.Any(x => (x as CustomFastLineRenderableSeries)?.Label == label))
                return data.First(x => (x as CustomFastLineRenderableSeries)?.Label == label) as CustomFastLineRenderableSeries;
            else
                return null;
        }

        /// <summary>
        /// For each series, drops points from the front while its smallest X is below x. Example
        /// with X values 1, 2, 3 and x = 2.5: the first two points are removed and 3 stays.
        /// </summary>
        public static void RemovePrevious(ObservableCollection<IRenderableSeries> data, double x)
        {
            if (data == null || data.Count == 0)
                return;
            foreach(var item in data)
            {
                var dataSeries = item.DataSeries as XyDataSeries<double, double>;
                // The count is checked first, as an emptied series has no minimum to cast.
                while (dataSeries.Count > 0 && (double)dataSeries.XMin < x)
                {
                    dataSeries.RemoveAt(0);
                }
            }
            
        }
    }
}
