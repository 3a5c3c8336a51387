using System.Windows;

namespace playertest
{
    /// <summary>
    /// The Player's test program: opens MainWindow, which holds one Player.
    /// </summary>
    public partial class App : Application
    {
    }
}
