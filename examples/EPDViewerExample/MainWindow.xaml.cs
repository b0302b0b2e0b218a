using System.Linq;
using System.Windows;
using System.Windows.Input;
using EPCommon.Model.Scripts;
using EPDViewerLib;
using EPInterface;
using Torrozo.Core.Util;

namespace EPDViewerExample
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the keypad with the region names of channel 0's model; when it closes, shows
        /// whether the formula is valid.
        /// </summary>
        private void Formula_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var xml = Singleton<EPDClient>.Instance.Service.QueryModel(0).Item2;
            var model = (ScriptModelDefine)ObjectSerializer.DeserializeObjectFromXml(xml, typeof(ScriptModelDefine));
            var regions = model.Regions.Select(x => x.Name).ToList();

            var keypad = new ExpressionWindow(formula, regions);
            keypad.Closed += (s, a) => verdict.Text = ExpressionWindow.TransExpression(formula.Text, regions) ? "valid" : "invalid";
            keypad.Show();
        }
    }
}
