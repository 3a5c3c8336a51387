using System;
using System.Windows;

namespace wpf_Sing_Saam_Pro
{
    /// <summary>
    /// The program's start: opens MainWindow and logs unhandled exceptions through ssEventLog.
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            AppDomain.CurrentDomain.UnhandledException += (s, args) => SytaNor.ssEventLog.logerror(args);
            System.Windows.Forms.Application.ThreadException += (s, args) => SytaNor.ssEventLog.logerror(args);
        }
    }
}
