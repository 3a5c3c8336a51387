/*
 * Dialog that lets the user pick one of the first two monitors, each shown as a snapshot taken
 * when the window is constructed. With fewer than two screens it shows a message and hides the
 * picker; with more, only screens 0 and 1 are offered. The two screen buttons set SelectedScreen
 * and a true DialogResult before closing, so a caller reads SelectedScreen after ShowDialog
 * returns true.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;


namespace WoordeDisplay
{
    public partial class ScreenFind : Window
    {

        #region Selectected Screen
        private int _selectedScreen;

        public int SelectedScreen
        {
            get { return _selectedScreen; }
            set { _selectedScreen = value; }
        }
        #endregion

        public ScreenFind()
        {
            InitializeComponent();

            if (System.Windows.Forms.Screen.AllScreens.Count() < 2)
            {
                lblQuestion.Content = "Daar is net 1 skerm opgetel";
                Skerms.Visibility = Visibility.Collapsed;
            }
            else
            {
              
                this.screen1.Source = CopyScreen(0);
                this.screen2.Source = CopyScreen(1);
            }
        }

        /// <summary>
        /// Bounds are in virtual-screen coordinates, so left and top can be negative. For a monitor
        /// left of the primary, X = -1920 and width 1920 give left -1920, right 0 and width 1920.
        /// The region is copied into the bitmap's top-left corner.
        /// </summary>
        static BitmapSource CopyScreen(int screenIndex)
        {
            int left = System.Windows.Forms.Screen.AllScreens[screenIndex].Bounds.X;
            int top = System.Windows.Forms.Screen.AllScreens[screenIndex].Bounds.Y;
            int right = left + System.Windows.Forms.Screen.AllScreens[screenIndex].Bounds.Width;
            int bottom = top + System.Windows.Forms.Screen.AllScreens[screenIndex].Bounds.Height;
            var width = right - left;
            var height = bottom - top;

            using (var screenBmp = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (var bmpGraphics = Graphics.FromImage(screenBmp))
                {
                    bmpGraphics.CopyFromScreen(left, top, 0, 0, new System.Drawing.Size(width, height));
                    IntPtr hBitmap = screenBmp.GetHbitmap();
                    var Imgsource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                      hBitmap,
                      IntPtr.Zero,
                      Int32Rect.Empty,
                      System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                    DeleteObject(hBitmap);
                    return Imgsource;
                }

            }

        }

        // GetHbitmap hands out a GDI bitmap that only DeleteObject frees.
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        internal static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Closing without setting DialogResult makes ShowDialog return false and leaves
        /// SelectedScreen at its default of 0.
        /// </summary>
        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void screen1_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {

        }

        private void screen2_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {

        }

        /// <summary>
        /// SelectedScreen is the index into Screen.AllScreens, matching the index passed to
        /// CopyScreen for that preview.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.SelectedScreen = 0;

            this.DialogResult = true;
            this.Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.SelectedScreen = 1;
            this.DialogResult = true;
            this.Close();
        }
    }
}
