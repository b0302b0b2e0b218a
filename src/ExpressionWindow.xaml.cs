/*
 * A calculator-style popup that edits the text of a host TextBox. It opens just below the box,
 * each button appends text to it or removes text from it, and the window closes on Escape, Return,
 * the Enter button or when it is deactivated. TransExpression maps a typed formula onto
 * ExpressionValid's syntax so it can be validated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EPDViewerLib
{
    /// <summary>
    /// Interaction logic for ExpressionWindow.xaml
    /// </summary>
    public partial class ExpressionWindow : Window
    {
        TextBox HostTxt;

        public List<string> RegionLst
        {
            get;
            set;
        }
        public int SelectedRegionIdx
        {
            get;
            set;
        } = 0;

        /// <summary>
        /// Marks a close that a key or the Enter button started, so the Deactivated handler does
        /// not call Close a second time.
        /// </summary>
        bool closeFromKey = false;
        public ExpressionWindow(TextBox hostTxt, List<string> regionNodes)
        {
            InitializeComponent();

            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.Manual;
            PreviewKeyDown += ExpressionWindow_PreviewKeyDown;
            this.Deactivated += ExpressionWindow_Deactivated;
            DataContext = this;

            HostTxt = hostTxt;

            // The host's bottom-left corner in screen pixels is scaled by the primary screen's
            // ratio of WPF units to pixels: at 150% scaling, a 1920-pixel screen is 1280 units
            // wide, so a point at (300, 600) pixels places the window at (200, 400).
            var position = HostTxt.PointToScreen(new Point(0, HostTxt.ActualHeight));
            var ratio = SystemParameters.PrimaryScreenWidth / System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;

            this.Top = position.Y * ratio;
            this.Left = position.X * ratio;

            RegionLst = regionNodes;
        }

        private void ExpressionWindow_Deactivated(object sender, EventArgs e)
        {
            if (!closeFromKey) this.Close();
        }

        void CloseFromKey()
        {
            closeFromKey = true;
            this.Close();
        }

        private void ExpressionWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape || e.Key == Key.Return)
                CloseFromKey();
        }

        void CalcClick(object sender, RoutedEventArgs e)
        {
            var b = sender as Button;

            if(b != null && (b.Tag is string tag))
            {
                switch (tag)
                {
                    case "Back":
                        if (!string.IsNullOrEmpty(HostTxt.Text))
                            HostTxt.Text = HostTxt.Text.Remove(HostTxt.Text.Length - 1, 1);
                        break;
                    case "Clear":
                        HostTxt.Text = string.Empty;
                        break;
                    case "Enter":
                        CloseFromKey();
                        break;
                    case "Slope":
                        HostTxt.Text += "Slope(";
                        break;
                    case "AddRegion":
                        // Inserts the region chosen by SelectedRegionIdx, which is 0 unless
                        // changed.
                        HostTxt.Text += RegionLst[SelectedRegionIdx];
                        break;
                    default:
                        HostTxt.Text += tag;
                        break;
                }

                // Keeps the caret at the end of the edited text.
                HostTxt.SelectionStart = HostTxt.Text.Length;
            }
        }

        public static bool TransExpression(string input, List<string> regionLst)
        {
            string output = input.Replace(" ", "");
            // "Slope(" becomes a plain parenthesis, so Slope(...) is checked the same way as its
            // content in brackets.
            output = output.Replace("Slope(", "(");

            // Longest names are replaced first, so with regions A1 and A12 the text A12+A1 becomes
            // x+x rather than x2+x, which would fail the check.
            var sortedList = regionLst.OrderByDescending(s => s.Length);
            foreach (var s in sortedList)
                output = output.Replace(s, "x");

            var reason = string.Empty;
            return ExpressionValid.Check(output, ref reason);               
        }
    }
}
