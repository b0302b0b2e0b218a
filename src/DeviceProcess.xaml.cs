/*
 * Shows a live chart for one process channel. Setting ChannelIndex starts a periodic job whose
 * Polling callback asks the service for the recipe start time, the step times, the model and the
 * latest raw sample, then switches to the UI dispatcher to update the chart. MonitorRecipeChange
 * fixes the time origin and reloads the model when a new recipe starts. UpdateStepData and
 * Instance_Trigger add orange step lines and red trigger lines, and MonitorProcessData appends one
 * point to each region and formula line. Tickets are divided by 1000 to give seconds on the X
 * axis, and line colors come from a palette that can be overridden per series index through the
 * "Color" ini section.
 */
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.Annotations;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace EPDViewerLib
{
    /// <summary>
    /// Interaction logic for DeviceProcess.xaml
    /// </summary>
    /// 
    public partial class DeviceProcess : NotifyControl
    {
        /// <summary>
        /// Carries the series' position in ProcessData and its newly picked color; a SeriesIndex of
        /// -1 means the series was not found in ProcessData.
        /// </summary>
        public class ColorMessageArgs : RoutedEventArgs
        {
            public ColorMessageArgs(RoutedEvent routedEvent, object source, int idx, Color c) : base(routedEvent, source)
            {
                this.SeriesIndex = idx;
                NewColor = c;
            }

            public int SeriesIndex { get; set; }

            public Color NewColor { get; set; }
        }

        /// <summary>
        /// Bubbles up from this control each time the user picks a different color for a series.
        /// </summary>
        public static readonly RoutedEvent ColorChangedEvent = EventManager.RegisterRoutedEvent("ColorChanged",
         RoutingStrategy.Bubble, typeof(EventHandler<ColorMessageArgs>), typeof(DeviceProcess));

        private ObservableCollection<SciChart.Charting.Visuals.RenderableSeries.IRenderableSeries> _processData;
        private AnnotationCollection _annotationsProcess = new AnnotationCollection();
        private RangeXY processRange = new RangeXY();
        private EPCommon.Model.Scripts.ScriptModelDefine model = null;

        Torrozo.Core.Util.PeriodicJob periodicJob;
        /// <summary>
        /// Dispatcher of the thread that built the control; Polling uses it to run every chart and
        /// annotation change on that thread.
        /// </summary>
        Dispatcher dispatcher;

        /// <summary>
        /// Copy of ChannelIndex read by Polling; while it is -1, polls do nothing.
        /// </summary>
        int channelIndex = -1;
        /// <summary>
        /// _enterTime is the ticket of the first sample received, and step lines older than it are
        /// not drawn; _startTime is the X-axis origin; _recipeStartTime is the last recipe start
        /// time taken from the service.
        /// </summary>
        long _enterTime = 0;
        long _startTime = 0;
        long _recipeStartTime = 0;

        /// <summary>
        /// Every step and trigger line of the current recipe and channel is kept here, so turning
        /// lines off and on again restores them all.
        /// </summary>
        AnnotationCollection _annotationsProcessStore = new AnnotationCollection();
        /// <summary>
        /// Step times as last received from the service; their count tells UpdateStepData which
        /// steps already have a line.
        /// </summary>
        List<long> Steps = new List<long>();

        Color[] colors = {
                Colors.Blue,
                Colors.Crimson,
                Colors.Magenta,
                Colors.DarkCyan,
                Colors.Black,
                Colors.HotPink,
            };

        /// <summary>
        /// Color overrides keyed by series index, loaded from and saved to the "Color" ini section
        /// as color strings.
        /// </summary>
        Dictionary<int, string> colorDict = new Dictionary<int, string>();

        public event RoutedEventHandler ColorChanged
        {
            add { this.AddHandler(ColorChangedEvent, value); }
            remove { this.RemoveHandler(ColorChangedEvent, value); }
        }

        public int ChannelIndex
        {
            get { return (int)GetValue(ChannelIndexProperty); }
            set { SetValue(ChannelIndexProperty, value); }
        }

        /// <summary>
        /// Any change of the dependency property resets the chart for the new channel.
        /// </summary>
        private static void OnChannelIndexPropertyChange(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            (sender as DeviceProcess).UpdateChannelIndex();
        }

        public static readonly DependencyProperty ChannelIndexProperty = DependencyProperty.Register("ChannelIndex", typeof(int), typeof(DeviceProcess),
            new PropertyMetadata(-1, OnChannelIndexPropertyChange));

        public ObservableCollection<SciChart.Charting.Visuals.RenderableSeries.IRenderableSeries> ProcessData
        {
            get => _processData;
            set => SetProperty(ref _processData, value);
        }

        public RangeXY ProcessRange
        {
            get => processRange;
            set => SetProperty(ref processRange, value);
        }

        public AnnotationCollection AnnotationsProcess
        {
            get => _annotationsProcess;
            set => SetProperty(ref _annotationsProcess, value);
        }

        private bool _processShowLine = true;
        /// <summary>
        /// Setting this always rebuilds the visible lines, even for an unchanged value: true copies
        /// every stored step and trigger line back and false leaves none, while the store itself is
        /// untouched.
        /// </summary>
        public bool ProcessShowLine
        {
            get => _processShowLine;
            set
            {
                AnnotationsProcess.Clear();
                if (value)
                    AnnotationsProcess.AddRange(_annotationsProcessStore);

                SetProperty(ref _processShowLine, value);
            }
        }

        public ICommand ZoomFitCommand { get; set; }

        bool first = true;

        public DeviceProcess()
        {
            InitializeComponent();
            this.mainGrid.DataContext = this;
            ZoomFitCommand = new DelegateCommand(x => { ProcessRange.Reset(); }, null);

            AnnotationsProcess = new AnnotationCollection();
            // Trigger events for every channel arrive here, and Instance_Trigger keeps only the
            // ones for this channel.
            Torrozo.Core.Util.Singleton<EPDCallbackClient>.Instance.Trigger += Instance_Trigger;

            dispatcher = Dispatcher.CurrentDispatcher;
            // The job is created here but is only started by UpdateChannelIndex once a
            // non-negative channel is set.
            periodicJob = new Torrozo.Core.Util.PeriodicJob(200, Polling, "RealTime", false, true);

            IniFiles.InitMulti(colorDict, "Color");
        }

        /// <summary>
        /// Draws a red vertical line at the trigger ticket, converted to seconds from the current
        /// origin: ticket 15500 with origin 10000 lands at 5.5 s. The line is stored even while
        /// lines are hidden, so it comes back when they are shown again.
        /// </summary>
        private void Instance_Trigger(object sender, TriggerEventArgs e)
        {
            if (e.Channel != ChannelIndex) return;
            var ann = Chart.VerLine(Brushes.Red, (e.Ticket - _startTime) / 1000.0, Brushes.Red, "");
            _annotationsProcessStore.Add(ann);

            if (ProcessShowLine)
                AnnotationsProcess.Add(ann);
        }

        private bool Polling()
        {
            // Returns true on every path, including the early skips and swallowed exceptions.
            if (channelIndex < 0) return true;
            try
            {
                // The callback client is initialized once, on the first poll that has a valid
                // channel.
                if(first)
                {
                    Torrozo.Core.Util.Singleton<EPDCallbackClient>.Instance.Init(false);
                    first = false;
                }

                var steps = Torrozo.Core.Util.Singleton<EPInterface.EPDClient>.Instance.Service.QueryStepTime(channelIndex);
                var data = Torrozo.Core.Util.Singleton<EPInterface.EPDClient>.Instance.Service.QueryData(channelIndex);

                if (data == null)
                    return true;

                // WPF chart objects belong to the dispatcher thread, so all updates from the
                // queried data run there, synchronously.
                dispatcher.Invoke(() =>
                {
                    // On the first sample the recipe check runs with ticket 0, so the origin can
                    // only come from the recipe start time there, and the sample's ticket becomes
                    // the cutoff for step lines.
                    if(_enterTime == 0)
                    {
                        MonitorRecipeChange(0);
                        _enterTime = data.Ticket;
                    }

                    // Steps use the origin from before this poll's recipe check; if that check
                    // finds a new recipe, it clears Steps and all lines, and the next poll draws
                    // them again against the new origin.
                    UpdateStepData(steps);

                    MonitorRecipeChange(data.Ticket);
                    // Samples with neither region nor trend values add no points.
                    if (data.RegionNum > 0 || data.TrendNum > 0)
                        MonitorProcessData(data);
                });
            }
            catch (Exception)
            {                
            }
            return true;
        }

        private void UpdateStepData(List<long> steps)
        {
            if (steps == null || _enterTime == 0) return;
            // New steps are drawn only when the service reports more steps than were already
            // handled and the origin is the recipe start time rather than a fallback ticket.
            if( steps.Count > Steps.Count && _recipeStartTime  == _startTime)
            {
                int stepNumber = 0;
                for (int i = 0; i < steps.Count; i++)
                {
                    // Example: with steps [100, 500, 900], origin 100, enter time 400 and no known
                    // steps, 100 is skipped, 500 gets "#0" at 0.4 s and 900 gets "#1" at 0.8 s.
                    if (steps[i] <= _startTime || steps[i] < _enterTime) continue;

                    // Indexes below the old count were drawn on an earlier call; the labels count
                    // only the steps that pass the time filter.
                    if (i + 1 > Steps.Count)
                    {
                        var ann = Chart.VerLine(Brushes.Orange, (steps[i] - _startTime) / 1000.0, Brushes.Orange, $"#{stepNumber}");
                        _annotationsProcessStore.Add(ann);

                        if (ProcessShowLine)
                            AnnotationsProcess.Add(ann);
                    }
                    stepNumber += 1;
                }
                // Keeps the received list itself, so the next call compares against its count.
                Steps = steps;
            } 
        }

        /// <summary>
        /// An ini override wins and is parsed as an HTML color string; otherwise the palette
        /// repeats, so index 7 gives colors[1], Crimson. Negative indexes get black.
        /// </summary>
        Color GetColor(int index)
        {
            if (index < 0) return Colors.Black;

            if(colorDict.ContainsKey(index))
            {
                System.Drawing.Color c = System.Drawing.ColorTranslator.FromHtml(colorDict[index]);
                return Color.FromArgb(c.A, c.R, c.G, c.B);
            }

            return colors[index % colors.Length];
        }

        void SetColor(int index, Color c)
        {
            if (index < 0) return;

            // Stores the color in memory and in the ini file under its series index, so GetColor
            // returns it for that index from now on and, through the constructor's ini load, on
            // later runs.
            var value = c.ToString();

            colorDict[index] = value;
            IniFiles.WriteValue("Color", index.ToString(), value);
        }

        /// <summary>
        /// Precondition: model is loaded, and RegionData and TrendData hold at least as many values
        /// as the model has regions and formulas.
        /// </summary>
        private void MonitorProcessData(EPInterface.Data.CRawDataItem item)
        {            
            var seconds = (item.Ticket - _startTime) / 1000.0;
            // Keeps the last hour of points and shows the last minute: at 4000 s, points before
            // 400 s are removed and the view is 3940 to 4000 s; at 5 s nothing is removed and the
            // view is 0 to 10 s, since max is at least 10.
            var historyStart = seconds < 3600 ? 0 : seconds - 3600;

            if(historyStart > 0)
                Chart.RemovePrevious(ProcessData, historyStart);

            var viewStart = seconds < 60 ? 0 : seconds - 60;
            var max = seconds < 10 ? 10 : seconds;
            ProcessRange.Set("X", viewStart, max);
            ProcessRange.SetRange(historyStart, max, viewStart, seconds);

            // ProcessData is set to null on a recipe change, so the first sample after it rebuilds
            // every line.
            if (ProcessData == null) ProcessData = new ObservableCollection<SciChart.Charting.Visuals.RenderableSeries.IRenderableSeries>();

            var window = new SciChart.Data.Model.DoubleRange(viewStart, max);
            // Collects the Y range of the region lines within the visible window; it is applied to
            // the "Y" axis after the loop.
            var yRange = new SciChart.Data.Model.DoubleRange(Double.MaxValue, Double.MinValue);

            for (int i = 0; i < model.Regions.Count; i++)
            {
                // Lines are found by name, so a region keeps its line across samples; a new line
                // holds at most 100000 points and drops the oldest first.
                var line = Chart.GetLine(ProcessData, model.Regions[i].Name);

                if (line == null)
                {
                    line = Chart.FastLine(model.Regions[i].Name, GetColor(i), new XyDataSeries<double, double>(100000) { FifoCapacity = 100000 });
                    ProcessData.Add(line);
                }

                XyDataSeries<double, double> data = line.DataSeries as XyDataSeries<double, double>;
                data.Append(seconds, item.RegionData[i]);
                yRange.Update((SciChart.Data.Model.DoubleRange)data.GetWindowedYRange(window));
            }

            ProcessRange.SetY("Y", yRange.Min, yRange.Max);

            yRange = new SciChart.Data.Model.DoubleRange(Double.MaxValue, Double.MinValue);

            for (int i = 0; i < model.Formulas.Count; i++)
            {
                var line = Chart.GetLine(ProcessData, model.Formulas[i].Name);

                if (line == null)
                {
                    // Formula lines carry on the color index after the regions: with three
                    // regions, the first formula uses index 3, DarkCyan unless overridden. They
                    // are drawn against the second Y axis.
                    line = Chart.FastLine(model.Formulas[i].Name, GetColor(model.Regions.Count + i), new XyDataSeries<double, double>(100000) { FifoCapacity = 100000 });
                    line.YAxisId = "AxisId2";
                    ProcessData.Add(line);
                }

                XyDataSeries<double, double> data = line.DataSeries as XyDataSeries<double, double>;
                data.Append(seconds, item.TrendData[i]);
                yRange.Update((SciChart.Data.Model.DoubleRange)data.GetWindowedYRange(window));
            }
            ProcessRange.SetY("Y2", yRange.Min, yRange.Max);

            // The chart surface is taken once, from the first series.
            if (ProcessRange.Chart == null && ProcessData.Count > 0)
                ProcessRange.Chart = ProcessData[0].DataSeries.ParentSurface;
        }

        /// <summary>
        /// Fixes the time origin: normally it is the recipe start time from the service, or, when
        /// that has not set it, the ticket of the current sample.
        /// </summary>
        private void MonitorRecipeChange(long ticket)
        {
            var lastTime = Torrozo.Core.Util.Singleton<EPInterface.EPDClient>.Instance.Service.QueryRecipeTime(channelIndex);

            // A new recipe start, or a model not loaded yet, clears the series, the lines and the
            // known steps, then loads the model.
            if ((lastTime > 0 && lastTime != _recipeStartTime) || model == null)
            {
                ProcessData = null;
                AnnotationsProcess.Clear();
                _annotationsProcessStore.Clear();
                Steps.Clear();

                var t = Torrozo.Core.Util.Singleton<EPInterface.EPDClient>.Instance.Service.QueryModel(channelIndex);
                // Empty model text installs an empty model and returns without setting the origin
                // or _recipeStartTime.
                if(!String.IsNullOrWhiteSpace(t.Item2))
                {
                    this.model = Torrozo.Core.Util.ObjectSerializer.DeserializeObjectFromXml(t.Item2, typeof(EPCommon.Model.Scripts.ScriptModelDefine)) as EPCommon.Model.Scripts.ScriptModelDefine;
                    model.Name = t.Item1;
                }
                else
                {
                    model = new EPCommon.Model.Scripts.ScriptModelDefine();
                    return;
                }

                // Origin and recipe start are set together; UpdateStepData draws steps only while
                // the two stay equal.
                _startTime = _recipeStartTime = lastTime;
            }
            else if (_startTime == 0 && ticket > 0)
            {
                _startTime = ticket;
            }
        }

        /// <summary>
        /// Clears the lines, points and axis ranges and zeroes the origin, so the next poll's
        /// recipe check sets a fresh one; a negative channel makes Polling do nothing.
        /// </summary>
        private void UpdateChannelIndex()
        {
            channelIndex = ChannelIndex;
            
            if (ChannelIndex >= 0)
                periodicJob.Start();

            AnnotationsProcess.Clear();
            _annotationsProcessStore.Clear();

            if (ProcessData != null)
                ProcessData.Clear();

            if (ProcessRange != null)
                ProcessRange.ReInit();

            _startTime = 0;
        }

        private void ColorPicker_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color> e)
        {
            var picker = sender as Xceed.Wpf.Toolkit.ColorPicker;
            if (picker != null)
            {
                var line = picker.DataContext as CustomFastLineRenderableSeries;

                if (line != null)
                {
                    // Only a color that differs from the line's current stroke is saved and
                    // announced.
                    if (e.NewValue != line.Stroke)
                    {
                        // The series' position is the color key, which matches the index GetColor
                        // used when the regions and then the formulas were added in order. An
                        // index of -1, for a series not in ProcessData, is not saved but is still
                        // announced.
                        var index = ProcessData.IndexOf(line);
                        line.Stroke = e.NewValue;
                        SetColor(index, e.NewValue);
                        RaiseEvent(new ColorMessageArgs(ColorChangedEvent, this, index, e.NewValue));
                    }
                }
            }
        }
    }
}
