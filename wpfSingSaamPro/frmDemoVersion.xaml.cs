using System;
using System.Windows;
using BasicDAL;

namespace wpf_Sing_Saam_Pro
{
    /// <summary>
    /// The demo notice, shown when there is no Settings.txt. Closing it starts the demo edition:
    /// the waiting loader then reads the demo catalogue.
    /// </summary>
    public partial class frmDemoVersion : Window
    {
        public frmDemoVersion()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            ssGlobal.myVersion = Versions.V2_Demo;
        }
    }
}
