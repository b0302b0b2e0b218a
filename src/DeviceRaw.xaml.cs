/*
 * Shows the raw waveform of one channel in a chart and refreshes it by polling the service.
 * Setting ChannelIndex copies the value into a field, clears the series, and starts or stops the
 * periodic job. Each poll fetches the wave and the latest data. On the captured dispatcher it then
 * builds the series once from the wave and overwrites the series' Y values from the data's
 * RawData. The range object is reached through the chart's DataContext and is adjusted on every
 * update.
 */
using System;
using System.ServiceModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using Torrozo.Core.Util;
using SciChart.Charting;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.RenderableSeries;
using EPInterface;
using EPInterface.Data;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using Torrozo.Core.WCF;
using System.Windows.Controls;
using SciChart.Charting.Visuals;
using SciChart.Charting.Visuals.Axes;
using System.Windows.Threading;

namespace EPDViewerLib
{
    /// <summary>
    /// DeviceRaw.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceRaw : NotifyControl
    {
        /// <summary>
        /// The default of -1 means no channel, so nothing is polled until a non-negative index is
        /// set.
        /// </summary>
        public static readonly DependencyProperty ChannelIndexProperty =
                        DependencyProperty.Register("ChannelIndex", typeof(int), typeof(DeviceRaw), new PropertyMetadata(-1, OnChannelIndexPropertyChange));
        public int ChannelIndex
        {
            get { return (int)GetValue(ChannelIndexProperty); }
            set { SetValue(ChannelIndexProperty, value); }
        }
        private static void OnChannelIndexPropertyChange(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            (sender as DeviceRaw).UpdateChannelIndex();
        }

        public ObservableCollection<IRenderableSeries> RawData
        {
            get
            {
                return _rawData;
            }
            set
            {
                SetProperty(ref _rawData, value);
            }
        }

        public RangeXY RawRange
        {
            get
            {
                return rawRange;
            }
            set
            {
                SetProperty(ref rawRange, value);
            }
        }
        

        public ICommand ZoomFitCommand { get; set; }

        private ObservableCollection<IRenderableSeries> _rawData = new ObservableCollection<IRenderableSeries>();
        private RangeXY rawRange = new RangeXY();
        private int channelIndex = -1;
        public DeviceRaw()
        {
            InitializeComponent();
            chart.DataContext = this;
            ZoomFitCommand = new DelegateCommand(x => { RawRange.Reset2(); });
            // Captured here so that Polling can hand chart updates to the dispatcher that created
            // the control.
            dispatcher = Dispatcher.CurrentDispatcher;
            periodicJob = new PeriodicJob(200, Polling, "DeviceRaw", false, true);
            // Polling pauses while the control is unloaded and resumes when it is loaded again.
            Unloaded += (s, e) => periodicJob.Stop();
            Loaded += (s, e) => { if (channelIndex >= 0) periodicJob.Start(); };
        }
        private Dispatcher dispatcher;
        private PeriodicJob periodicJob;
        
        /// <summary>
        /// Any exception from the queries or from the dispatched update is swallowed, so a failed
        /// poll just skips that round; the method returns true in every case.
        /// </summary>
        private bool Polling()
        {
            if(channelIndex >= 0)
            {
                try
                {
                    // The wave values become the X positions of the points, and item supplies the
                    // Y samples for them.
                    var waveDouble = Array.ConvertAll(Singleton<EPDClient>.Instance.Service.QueryWave(channelIndex), x => (double)x);
                    var item = Singleton<EPDClient>.Instance.Service.QueryData(channelIndex);
                    if (waveDouble == null || item == null)
                        return true;
                   
                    this.dispatcher.Invoke(() =>
                    {
                        // The series is built only once per channel; UpdateChannelIndex empties
                        // RawData so that the next poll rebuilds it.
                        if (RawData.Count == 0)
                        {
                            InitializeRawData(waveDouble);
                        }
                        if (item.RawData != null)
                        {
                            XyDataSeries<double, double> xyData = _rawData[0].DataSeries as XyDataSeries<double, double>;
                            for (int j = 0; j < item.RawData.Length; j++)
                            {
                                // Sample j replaces the Y of point j and keeps the X that came
                                // from the wave.
                                xyData.Update(j,item.RawData[j]);
                            }
                            // The Y range follows the current minimum and maximum of the updated
                            // series.
                            this.RawRange.SetY("Y", (double)xyData.YMin, (double)xyData.YMax);
                        }
                    });

                   
                }
                catch (Exception)
                {
                }
                
            }
            return true;
        }
        
        /// <summary>
        /// Adds one point per wave value, with X from the wave and Y at 0 until Polling fills it
        /// in. The X range runs from the first to the last wave value, so an empty wave throws here
        /// and the catch in Polling drops that round.
        /// </summary>
        private void InitializeRawData(double[] wave)
        {
            XyDataSeries<double, double> rawSeries = new XyDataSeries<double, double>(1024);
            for (int i = 0; i < wave.Length; i++)
            {
                rawSeries.Append(wave[i], 0);
            }
            RawData.Add(Chart.FastLine("", Color.FromRgb(255, 0, 0), rawSeries));
            RawRange.Chart = rawSeries.ParentSurface;
            RawRange.Set("X", wave[0], wave[wave.Length - 1]);
        }
        private void UpdateChannelIndex()
        {
            // Kept in a field so that Polling and the Loaded handler read it without going through
            // the dependency property.
            channelIndex = ChannelIndex;
            RawData.Clear();
            if (channelIndex >= 0)
            {
                periodicJob.Start();
            }
            else
            {
                periodicJob.Stop();
            }
        }
    }
}
