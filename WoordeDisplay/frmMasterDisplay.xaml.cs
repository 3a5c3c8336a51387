/*
 * Shows either a list of words or an image inside a three-by-three grid, and can copy its content,
 * font and grid sizes from another instance of itself. SetWoorde and setImage choose which of the
 * two is visible. SetAndApplyStyle stores the last font, grid lines and height it was given and
 * re-applies them, and it runs again on every size change. GetScreenshot renders the control and
 * returns it as a fixed-size WPF Image.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.IO;
using Dialogs;


namespace WoordeDisplay
{
    /// <summary>
    /// Interaction logic for frmMasterDisplay.xaml
    /// </summary>
    public partial class frmMasterDisplay : UserControl
    {
        #region Properties
        private frmDiaplay _myChild;

        public frmDiaplay myChild
        {
            get { return _myChild; }
            set { _myChild = value; }
        }
        #endregion

        /// <summary>
        /// Incremented by each GetScreenshot call.
        /// </summary>
        int counter = 0;

        /// <summary>
        /// Each argument overwrites the stored value unless it is a sentinel: -1 for height, or
        /// null for font and grid lines. A call with (-1, null, null) therefore just re-applies
        /// what is stored. Because height defaults to 225, a call with no arguments, as from
        /// SizeChanged, resets CalcHeight to 225.
        /// </summary>
        public void SetAndApplyStyle(double height = 225, FontProperties selectedFont = null, GridLines gridLines = null)
        {
            
           
            if (height != -1) CalcHeight = height;
            if (selectedFont != null) currentFont = selectedFont;
            if (gridLines != null) CurrentGridLines = gridLines;


            // CalcHeight starts at 0, so SetAndApplyStyle(-1) on a fresh control stops here before
            // any font or grid is applied; an explicit 0 does the same.
            if (CalcHeight == 0) return;

            // Rebuilt from currentFont on each pass; while currentFont is null, any earlier
            // LargeSelectedFont is applied below unchanged.
            if (currentFont != null)  LargeSelectedFont = BoostFont(currentFont, CalcHeight);
            if (CurrentGridLines != null)  updateDisplayLines(CurrentGridLines);

            if (LargeSelectedFont != null)
            {

                Dialogs.FontProperties.ApplyFont(this, LargeSelectedFont);
                Dialogs.FontProperties.ApplyFont(myAutoSizewoorde, LargeSelectedFont);
            }

        }

        public frmMasterDisplay()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns a new FontProperties built from sf's family, weight, style, background and
        /// foreground fields.
        /// </summary>
        private FontProperties BoostFont(FontProperties sf, double height)
        {
            double BoostSize = 48;
            try
            {
                double ProportsianalValue = 11d;
                double ProportsianalSize = ProportsianalValue / height;
                if (myMastergrid.ActualHeight != 0) BoostSize = ProportsianalSize * myMastergrid.ActualHeight;
            }
            catch
            {
                BoostSize = 48;
            }



            FontProperties font = new FontProperties(sf._FontFamily, sf._FontWeight, sf._FontStyle, sf._FontBackground, sf._FontForground);
            
            return font;
        }

        #region Font To Use
        private FontProperties _largeSelectedFont;

        public FontProperties LargeSelectedFont
        {
            get { return _largeSelectedFont; }
            set { _largeSelectedFont = value; }
        }
        #endregion

        /// <summary>
        /// Any exception, such as a grid with fewer than three definitions or a null gridLines, is
        /// swallowed, and assignments made before it stay in place. CurrentGridLines is stored
        /// first, so it holds the argument even then.
        /// </summary>
        public void updateDisplayLines(GridLines gridLines)
        {
            try
            {

        
                CurrentGridLines = gridLines;
                myMastergrid.ColumnDefinitions[0].Width = gridLines.MWC0;
                myMastergrid.ColumnDefinitions[1].Width = gridLines.MWC1;
                myMastergrid.ColumnDefinitions[2].Width = gridLines.MWC2;
                myMastergrid.RowDefinitions[0].Height = gridLines.MHR0;
                myMastergrid.RowDefinitions[1].Height = gridLines.MHR1;
                myMastergrid.RowDefinitions[2].Height = gridLines.MHR2;
            }
            catch { }
    
        }

        /// <summary>
        /// Adds a newline after each word, so ["a", "b"] becomes "a\nb\n", and a null list gives
        /// empty text. Shows the word box but leaves myImage as it was; DoSetup collapses the image
        /// itself. Exceptions are swallowed.
        /// </summary>
        public void SetWoorde(List<string> woorde, bool AutoFont = true)
        {


            try
            {
                currentWords = woorde;
                this.AutoFont = AutoFont;
                HuidigeWoorde = "";

                if (woorde != null) foreach (string s in woorde) { HuidigeWoorde += s + "\n"; }
                myAutoSizewoorde.Text = HuidigeWoorde;
                AutoSizeWordsBox.Visibility = System.Windows.Visibility.Visible;

                SetAndApplyStyle(225);

                // Forces a layout pass so sizes such as myMastergrid.ActualHeight are current when
                // the call returns.
                UpdateLayout();
            }
            catch { }
        }

        #region Woorde
        /// <summary>
        /// Hierdie is die woorde wat gewys sal word
        /// </summary>
        private string _huidigeWoorde;

        public string HuidigeWoorde
        {
            get { return _huidigeWoorde; }
            set { _huidigeWoorde = value; }
        }
        #endregion

        #region \\\ Calcilated Height
        private double _calcHeight;

        public double CalcHeight
        {
            get { return _calcHeight; }
            set { _calcHeight = value; }
        }
        #endregion

        #region current Font
        private FontProperties _currentFont;

        public FontProperties currentFont
        {
            get { return _currentFont; }
            set { _currentFont = value; }
        }
        #endregion

        #region GrydLine Settings
        private GridLines _currentGridLines;

        public GridLines CurrentGridLines
        {
            get { return _currentGridLines; }
            set { _currentGridLines = value; }
        }
        #endregion

        #region Updating Screen
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetAndApplyStyle();
        }


        #endregion


        private void button1_Click(object sender, RoutedEventArgs e)
        {
            CaptureScreen(this);
        }



        /// <summary>
        /// Draws the target through a VisualBrush at the origin of a DrawingVisual, then renders
        /// that into a Pbgra32 bitmap whose pixel size is the descendant bounds truncated to int. A
        /// null target gives null.
        /// </summary>
        private static BitmapSource CaptureScreen(Visual target)
        {
            if (target == null) { return null; }

            Rect bounds = VisualTreeHelper.GetDescendantBounds(target);
            RenderTargetBitmap rtb = new RenderTargetBitmap((int)bounds.Width,(int)bounds.Height, 100, 100, PixelFormats.Pbgra32);

            DrawingVisual dv = new DrawingVisual();
            using (DrawingContext ctx = dv.RenderOpen())
            {
                VisualBrush vb = new VisualBrush(target);
                ctx.DrawRectangle(vb, null, new Rect(new Point(), bounds.Size));
            }

            rtb.Render(dv);
            return (rtb);
        }



        /// <summary>
        /// The conversion encodes the WPF bitmap as BMP in memory and decodes it again with GDI+.
        /// The result is a copy, since a bitmap read from a stream needs that stream open.
        /// </summary>
        private System.Drawing.Bitmap BitmapFromSource(BitmapSource bitmapsource)
        {
            System.Drawing.Bitmap bitmap;
            using (MemoryStream outStream = new MemoryStream())
            {
                BitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bitmapsource));
                enc.Save(outStream);
                using (System.Drawing.Bitmap streamed = new System.Drawing.Bitmap(outStream))
                    bitmap = new System.Drawing.Bitmap(streamed);

            }
            return bitmap;
        }

        /// <summary>
        /// Copies gdiImg into a new GDI+ bitmap and turns it into a WPF source through an HBITMAP,
        /// which is freed along with the copy. The fixed 500 by 600 size with Stretch.Fill does not
        /// keep the picture's aspect ratio.
        /// </summary>
        private  System.Windows.Controls.Image ConvertDrawingImageToWPFImage(System.Drawing.Image gdiImg)
        {
            System.Windows.Controls.Image oimage = new System.Windows.Controls.Image();
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(gdiImg);
            IntPtr handle = bmp.GetHbitmap();
            System.Windows.Media.ImageSource imgSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(handle, IntPtr.Zero, Int32Rect.Empty,
              System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            ScreenFind.DeleteObject(handle);
            bmp.Dispose();
            oimage.Source = imgSource;
            oimage.Width = 500;
            oimage.Height = 600;
            oimage.Stretch = System.Windows.Media.Stretch.Fill;
            return oimage;
        }

        /// <summary>
        /// QualityLevel accepts 1 to 100; File.Create replaces any existing file at fileName.
        /// </summary>
        public void WriteJpeg(string fileName, int quality, BitmapSource bmp)
        {
            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
            BitmapFrame bmpFrame = BitmapFrame.Create(bmp);
            encoder.Frames.Add(bmpFrame);
            encoder.QualityLevel = quality;
            using (FileStream fs = File.Create(fileName))
            {
                encoder.Save(fs);
            }
        }


        /// <summary>
        /// The intermediate GDI+ bitmap is disposed once the WPF Image has been built from it.
        /// </summary>
        public System.Windows.Controls.Image GetScreenshot()
        {
            counter++;
            BitmapSource source = CaptureScreen(this);

            using (System.Drawing.Bitmap bm = BitmapFromSource(source))
                return ConvertDrawingImageToWPFImage(bm);
        }

        public bool testloaded()
        {
            if (Double.IsInfinity(VisualTreeHelper.GetDescendantBounds(this).Top)) //Per default an object that is not loaded has infinity as size.
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Words take precedence: the source's CurrentImage is shown only when its currentWords is
        /// null.
        /// </summary>
        public void DoSetup(frmMasterDisplay frmMasterDisplay)
        {
            if (frmMasterDisplay.currentWords == null)
            //en een image is die
            {
              
                setImage(frmMasterDisplay.CurrentImage);
               
               
            }
            else 
            {
                // Passes this control's own AutoFont, not the source's. SetWoorde applies the
                // style with height 225 and this control's stored font. The next call keeps that
                // height through -1 and swaps in the source's font and grid lines.
                SetWoorde(frmMasterDisplay.currentWords, AutoFont);
                SetAndApplyStyle(-1, frmMasterDisplay.currentFont, frmMasterDisplay.CurrentGridLines);
                this.myImage.Visibility = Visibility.Collapsed;
                              
            }

            

        }

        /// <summary>
        /// DoSetup treats null as image mode. setImage does not reset this, so a control that once
        /// showed words is still copied as words.
        /// </summary>
        public List<string> currentWords
        {
            get;
            set;
        }

        public Object displayinfoInfo
        {
            get;
            set;
        }

        public bool AutoFont
        {
            get; set;
        }


        /// <summary>
        /// Clears only the displayed text; HuidigeWoorde and currentWords keep their values.
        /// </summary>
        public void ClearWoorde()
        {
            myAutoSizewoorde.Text = "";
          }


        /// <summary>
        /// Hidden, unlike Collapsed, keeps the grid's space in the layout.
        /// </summary>
        public void SwitchToBlank()
        {
            myMastergrid.Visibility = System.Windows.Visibility.Hidden;
        }

        public void SwitchToFilled()
        {
            myMastergrid.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Only true blanks the display; false and null both show it.
        /// </summary>
        public void ISBlank(bool? isblank)
        {
           if(isblank == true)
            {
                SwitchToBlank();
            }
            else
            {
                SwitchToFilled();
            }


        }

        /// <summary>
        /// The word text and currentWords are left as they were.
        /// </summary>
        public void setImage(ImageSource im)
        {
            CurrentImage = im;
            myImage.Source = CurrentImage;
                     
            AutoSizeWordsBox.Visibility = Visibility.Collapsed;
            myImage.Visibility = Visibility.Visible;
        }



        /// <summary>
        /// Remembers the source, copies its content, then makes the grid visible in case it was
        /// blanked.
        /// </summary>
        public void setContent(frmMasterDisplay frmMasterDisplay)
        {
            this.mydisplayitem = frmMasterDisplay;
              DoSetup(frmMasterDisplay);
            ISBlank(false);
        }

        private ImageSource _currentImage;

        public ImageSource CurrentImage
        {
            get { return _currentImage; }
            set { _currentImage = value; }
        }

        private frmMasterDisplay _myDisplayItem;

        public frmMasterDisplay mydisplayitem
        {
            get { return _myDisplayItem; }
            set { _myDisplayItem = value; }
        }


  
    }
}
