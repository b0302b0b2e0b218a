using System;
using System.Windows;
using EPDViewerLib;
using Torrozo.Core.Util;

namespace EPDViewerExample
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            var app = new Application();
            // Callbacks arrive through the context of the thread that registers, so this registers
            // once the UI thread runs.
            app.Startup += (s, e) => Singleton<EPDCallbackClient>.Instance.Init();
            app.Run(new MainWindow());
        }
    }
}
