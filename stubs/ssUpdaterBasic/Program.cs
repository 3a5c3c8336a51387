// Stand-in for the program's updater (ssUpdaterBasic.exe), an outside program that cannot be had
// here. The update server stand-in serves it, and the program downloads it, starts it and exits.
// It installs nothing, and says so.
using System;
using System.Windows.Forms;

namespace ssUpdaterBasic
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            MessageBox.Show("Hierdie opdatering kan nie hier geïnstalleer word nie. Begin Singsaam Pro weer.", "Singsaam Pro");
        }
    }
}
