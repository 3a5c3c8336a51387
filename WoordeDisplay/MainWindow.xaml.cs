using System.Windows;
using System.Windows.Controls;

namespace WoordeDisplay {
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window {
        /// <summary>
        /// InitializeComponent loads the markup in MainWindow.xaml, an empty grid.
        /// </summary>
        public MainWindow() {
            InitializeComponent();
        }
    }
}
