/*
 * A user control that shows a list of words in the centre cell of a three-by-three grid, with
 * splitters to resize the margins and a button that opens a font dialog. It can push its height,
 * chosen font and grid proportions to up to two frmMasterDisplay instances, held in MasterDisplay
 * and ScreenShooter. Those pushes happen when the font changes, when the words change, when the
 * control resizes, and when either display is attached. Splitter drags send only the grid
 * proportions. A display copy has its splitters and font button turned off by SetAsDisplay, and
 * screens_Click moves the WinForms projecter form to a chosen monitor.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Xml.Serialization;

namespace WoordeDisplay {
    /// <summary>
    /// Interaction logic for frmDiaplay.xaml
    /// </summary>
    public partial class frmDiaplay : UserControl {

        public frmDiaplay() {
            InitializeComponent();
            // Seeding selectedFont from the text box means style pushes made before the font
            // dialog is ever used still carry a font.
            selectedFont = Dialogs.FontProperties.GetControlFont(myAutoSizewoorde);
        }
        private void btnFont_Click(object sender, RoutedEventArgs e) {
            try {

                // Both casts assume the Background and Foreground are SolidColorBrush instances.
                // Any other brush, or null, throws here, and the empty catch below then skips the
                // dialog without any message.
                System.Windows.Media.Color backgroundColor = ((System.Windows.Media.SolidColorBrush)this.Background).Color;
                Color foregroundColor = ((System.Windows.Media.SolidColorBrush)this.Foreground).Color;
                SolidColorBrush backgroundBrush = new SolidColorBrush(backgroundColor);
                SolidColorBrush foregroundBrush = new SolidColorBrush(foregroundColor);

                // Create an instance of our font class, filling it with the
                // current font values.
                Dialogs.FontProperties fp = new Dialogs.FontProperties(
                    this.FontFamily, this.FontWeight, this.FontStyle, backgroundBrush, foregroundBrush);

                string text = myAutoSizewoorde.Text;
                // An empty text box is replaced with sample text so the dialog preview has
                // something to show.
                if (text == "")
                    text = "Toets Font";
                // Let the user select a new font.
                Dialogs.FontProperties newFont = Dialogs.StyleDialog.Show(fp, text);
                // The result of the dialog is stored and applied to both the control and the inner
                // text box, so later size changes and word updates push the same font.
                selectedFont = newFont;
                Dialogs.FontProperties.ApplyFont(this, selectedFont);
                Dialogs.FontProperties.ApplyFont(myAutoSizewoorde, selectedFont);
                if (MasterDisplay != null) {
                    MasterDisplay.SetAndApplyStyle(this.ActualHeight, selectedFont, GetDisplayLinesData());
                }
                if (ScreenShooter != null) {
                    ScreenShooter.SetAndApplyStyle(this.ActualHeight, selectedFont, GetDisplayLinesData());
                }
            } catch (Exception) {
            }

        }

        /// <summary>
        /// Each word is followed by a newline, so ["a","b"] becomes "a\nb\n" with a trailing
        /// newline. Any exception in the method is swallowed silently.
        /// </summary>
        public void SetWoorde(List<string> woorde, bool autofont = false)
        {
            try {
                HuidigeWoorde = "";
                foreach (string s in woorde) {
                    HuidigeWoorde += s + "\n";
                }
                myAutoSizewoorde.Text = HuidigeWoorde;
                AutoSizeWordsBox.Visibility = System.Windows.Visibility.Visible;
                if (MasterDisplay != null) {
                    MasterDisplay.SetAndApplyStyle(this.ActualHeight, selectedFont, GetDisplayLinesData());
                }
                if (ScreenShooter != null) {
                    ScreenShooter.SetAndApplyStyle(this.ActualHeight, selectedFont, GetDisplayLinesData());
                }

                GetDisplayLinesData();
            } catch { }
        }

        private void GridSplitter_SizeChanged(object sender, SizeChangedEventArgs e) {

        }

        /// <summary>
        /// Only the grid proportions are sent after a drag. The font and height are not re-pushed.
        /// </summary>
        private void GridSplitter_DragCompleted(object sender, DragCompletedEventArgs e) {
            GridLines g = GetDisplayLinesData();
            if (MasterDisplay != null)
                MasterDisplay.updateDisplayLines(g);
            if (ScreenShooter != null)
                ScreenShooter.updateDisplayLines(g);
        }

        /// <summary>
        /// Each ratio divides a track's actual size by the grid's, so a 100-wide column 0 in a
        /// 400-wide grid gives 0.25*. Star units keep these proportions when a display applies them
        /// to a grid of another size. Before layout the grid size is 0, the ratios become NaN, and
        /// the GridLength constructor throws. The catch then returns gl with some or all lengths at
        /// their defaults.
        /// </summary>
        public GridLines GetDisplayLinesData() {
            GridLines gl = new GridLines();

            try {
                double column0Width = mygrid.ColumnDefinitions[0].ActualWidth / mygrid.ActualWidth;
                double column2Width = mygrid.ColumnDefinitions[2].ActualWidth / mygrid.ActualWidth;
                double row0Height = mygrid.RowDefinitions[0].ActualHeight / mygrid.ActualHeight;
                double row2Height = mygrid.RowDefinitions[2].ActualHeight / mygrid.ActualHeight;
                double column1Width = mygrid.ColumnDefinitions[1].ActualWidth / mygrid.ActualWidth;
                double row1Height = mygrid.RowDefinitions[1].ActualHeight / mygrid.ActualHeight;

                gl.MWC0 = new GridLength(column0Width, GridUnitType.Star);
                gl.MWC1 = new GridLength(column1Width, GridUnitType.Star);
                gl.MWC2 = new GridLength(column2Width, GridUnitType.Star);
                gl.MHR0 = new GridLength(row0Height, GridUnitType.Star);
                gl.MHR1 = new GridLength(row1Height, GridUnitType.Star);
                gl.MHR2 = new GridLength(row2Height, GridUnitType.Star);

                // The cached properties are assigned only after all six lengths are built, so they
                // are either all updated or all left as they were.
                MWC0 = gl.MWC0;
                MWC1 = gl.MWC1;
                MWC2 = gl.MWC2;
                MHR0 = gl.MHR0;
                MHR1 = gl.MHR1;
                MHR2 = gl.MHR2;
            } catch { }
            return gl;
        }

        /// <summary>
        /// The back-reference is set outside the try, so the argument must not be null.
        /// </summary>
        public void SetMasterDisplay(frmMasterDisplay projecterDisplay) {
            MasterDisplay = projecterDisplay;
            MasterDisplay.myChild = this;
            try {
                if (MasterDisplay != null) {
                    MasterDisplay.SetAndApplyStyle(this.ActualHeight, selectedFont, GetDisplayLinesData());
                }
            } catch { }
        }

        public bool isSetup { get; set; }
        public bool isDisplay { get; set; }

        /// <summary>
        /// sets the startout instructions for the control being a display output
        /// </summary>
        public void SetAsDisplay() {
            // Disabling the splitters and setting their width to 0 hides them. Hiding the font
            // button as well stops a display copy from being resized or restyled by the user.
            GSTop.IsEnabled = false;
            GSRight.IsEnabled = false;
            GSLeft.IsEnabled = false;
            GSBottom.IsEnabled = false;
            GSTop.Width = 0;
            GSRight.Width = 0;
            GSLeft.Width = 0;
            GSBottom.Width = 0;
            btnFont.Visibility = System.Windows.Visibility.Hidden;
        }
        /// <summary>
        /// DisplayFontSize is an int dependency property that defaults to 10.
        /// </summary>
        public static readonly DependencyProperty DisplayFontSizeProperty = DependencyProperty.Register("DisplayFontSize", typeof(int), typeof(frmDiaplay), new UIPropertyMetadata(10));
        public int DisplayFontSize {
            get { return (int)GetValue(DisplayFontSizeProperty); }
            set { SetValue(DisplayFontSizeProperty, value); }
        }

        public frmMasterDisplay MasterDisplay { get; set; }
        public Dialogs.FontProperties SmallselectedFont { get; set; }
        public Dialogs.FontProperties LargeSelectedFont { get; set; }
        public string HuidigeWoorde { get; set; }

        private void UserControl_LayoutUpdated(object sender, EventArgs e) {

        }
        public Dialogs.FontProperties selectedFont { get; set;}
        public bool ImMaster { get; set; }
        public frmDiaplay myChild { get; set; }
        public GridLength MWC0 { get; set; }
        public GridLength MWC1 { get; set; }
        public GridLength MWC2 { get; set; }
        public GridLength MHR0 { get; set; }
        public GridLength MHR1 { get; set; }
        public GridLength MHR2 { get; set; }

        /// <summary>
        /// The height is read from the sender, which is this control when the handler is wired to
        /// its own SizeChanged event.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e) {
            if (MasterDisplay != null) {
                MasterDisplay.SetAndApplyStyle(((UserControl)sender).ActualHeight, selectedFont, GetDisplayLinesData());
            }
            if (ScreenShooter != null) {
                ScreenShooter.SetAndApplyStyle(((UserControl)sender).ActualHeight, selectedFont, GetDisplayLinesData());
            }
        }

        /// <summary>
        /// This does nothing if the dialog is cancelled or no projecter form is set.
        /// </summary>
        private void screens_Click(object sender, RoutedEventArgs e) {
            ScreenFind myScreenFind = new ScreenFind();
            bool? result = myScreenFind.ShowDialog();
            if (result == true) {
                if (projecter != null) {
                    // The form is first set to Normal so the manual Location takes effect. It is
                    // then maximized, which fills the chosen screen's working area. SelectedScreen
                    // is used as an index into Screen.AllScreens.
                    projecter.WindowState = System.Windows.Forms.FormWindowState.Normal;
                    projecter.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                    projecter.BringToFront();
                    projecter.Location = System.Windows.Forms.Screen.AllScreens[myScreenFind.SelectedScreen].WorkingArea.Location;
                    projecter.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                }
            }
        }
        public System.Windows.Forms.Form projecter { get; set; }

        /// <summary>
        /// The parameter shadows the property, so the assignment needs this.
        /// </summary>
        public void SetScreenShooterDisplay(frmMasterDisplay ScreenShooter) {
            this.ScreenShooter = ScreenShooter;
            try {
                if (ScreenShooter != null)
                    ScreenShooter.SetAndApplyStyle(this.ActualHeight, selectedFont, GetDisplayLinesData());
            } catch { }
        }
        public frmMasterDisplay ScreenShooter { get; set; }
        /// <summary>
        /// Only the visible text is cleared. HuidigeWoorde and the attached displays are not
        /// updated.
        /// </summary>
        public void ClearWoorde() {
            myAutoSizewoorde.Text = "";
        }
    }
}
