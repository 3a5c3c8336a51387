using System.Windows;
using System.Windows.Controls;


namespace playertest
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Hosts a single Player control named solvovo, declared in the window markup.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }

    }
}
