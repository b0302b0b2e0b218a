/*
 * Holds the X, Y and Y2 axis ranges plus slider values for a SciChart surface. Set records the
 * latest data extents and pushes them to the visible ranges unless the user is zooming. Any write
 * to X other than through setX counts as zooming, so new data stops moving the view until Reset or
 * Reset2 restores the recorded extents.
 */
using System.Windows;

using SciChart.Charting.Visuals;
using SciChart.Charting.Visuals.Axes;
using SciChart.Data.Model;

namespace EPDViewerLib
{
    public class RangeXY : NotifyObject
    {
        /// <summary>
        /// While true, Set only records extents; it is set by outside writes to X, including the
        /// LowerValue and HigherValue setters.
        /// </summary>
        public bool IsZooming { get; set; } = false;
        DoubleRange x = new DoubleRange();
        public DoubleRange X
        {
            get { return x; }
            set
            {
                // setXFlag is cleared after every write, so each setX call exempts exactly one
                // assignment.
                if (!setXFlag)
                    IsZooming = true;

                SetProperty(ref x, value, "X");
                setXFlag = false;
            }
        }
        bool setXFlag = false;
        void setX(DoubleRange value)
        {
            setXFlag = true;
            X = value;
        }

        public ISciChartSurface Chart;
        /// <summary>
        /// Latest extents recorded by Set, restored by Reset and Reset2.
        /// </summary>
        double curXmin;
        double curXmax;

        double xMin;
        public double XMin
        {
            get { return xMin; }
            set { SetProperty(ref xMin, value, "XMin"); }
        }

        double xMax;
        public double XMax
        {
            get { return xMax; }
            set { SetProperty(ref xMax, value, "XMax"); }
        }

        double lowerValue;
        public double LowerValue
        {
            get { return lowerValue; }
            set
            {
                SetProperty(ref lowerValue, value, "LowerValue");
                X = new DoubleRange(value, HigherValue);
            }
        }

        double higherValue;
        public double HigherValue
        {
            get { return higherValue; }
            set
            {
                SetProperty(ref higherValue, value, "HigherValue");
                X = new DoubleRange(LowerValue, value);
            }
        }




        DoubleRange y = new DoubleRange();
        DoubleRange y2 = new DoubleRange();
        public DoubleRange Y
        {
            get { return y; }
            set { SetProperty(ref y, value, "Y"); }
        }

        public DoubleRange Y2
        {
            get { return y2; }
            set { SetProperty(ref y2, value, "Y2"); }
        }

        double curYmin;
        double curYmax;
        double curY2min;
        double curY2max;

        public void SetY(string range, double min, double max)
        {
            // Pads by a tenth of the span, at least 1, and pads below only when min is positive;
            // e.g. min 20, max 120 gives m 10 and Set(range, 10, 130), while min 0, max 5 gives m
            // 1 and Set(range, 0, 6).
            var m = (max - min) / 10.0;
            if (m < 1.0) m = 1.0;

            var first = ((min <= 0.0) ? min : min - m);
            
            Set(range, first, max + m);
        }

        public void Set(string range, double min, double max)
        {
            // Forces min ≤ max and a span of at least 1; e.g. (5, 3) becomes (3, 4). Unknown range
            // names are ignored.
            if (min > max)
                min = max;

            if (max < min+1.0) max = min + 1.0;
            
            switch (range)
            {
                case "X":
                    {
                        curXmin = min;
                        curXmax = max;
                        if (!IsZooming)
                            setX(new DoubleRange(min, max));
                    }
                    break;
                case "Y":
                    {
                        curYmin = min;
                        curYmax = max;
                        if (!IsZooming) 
                            Y = new DoubleRange(min, max);
                    }
                    break;
                case "Y2":
                    {
                        curY2min = min;
                        curY2max = max;
                        if (!IsZooming)
                            Y2 = new DoubleRange(min, max);
                    }
                    break;
            }
        }

        public void ReInit()
        {
            // Cleared first so the Set calls below push their defaults instead of only recording
            // them.
            IsZooming = false;
            Set("X", 0, 10);
            Set("Y", 0, 1);
            Set("Y2", 0, 1);
            SetRange(0, 0, 0, 0);
        }

        public void Reset()
        {
            Chart?.ZoomExtents();
            IsZooming = false;
            // Restored through setX so this write does not count as zooming; unlike Reset2, Y2
            // keeps its range.
            setX(new DoubleRange(curXmin, curXmax));
            Y = new DoubleRange(curYmin, curYmax);
        }

        public void Reset2()
        {
            Chart?.ZoomExtents();
            IsZooming = false;
            setX(new DoubleRange(curXmin, curXmax));
            Y = new DoubleRange(curYmin, curYmax);
            Y2 = new DoubleRange(curY2min, curY2max);
        }

        public void SetRange(double min, double max, double low, double high)
        {
            XMin = min;
            XMax = max;

            if (!IsZooming)
            {
                // Writes the backing fields directly, so X is not rebuilt and IsZooming stays
                // unchanged.
                SetProperty(ref lowerValue, low, "LowerValue");
                SetProperty(ref higherValue, high, "HigherValue");
            }
        }        
    }
}	
