/*
 * Builds a slide show from a presentation. import_Click exports each slide through PowerPoint to a
 * PNG, shows it as a draggable button in ppslides, and adds one empty drop target to slideshow for
 * it. Dragging a slide button onto a target copies its image there, and add_Click inserts further
 * target pairs. GetItemSource then reads the filled targets of slideshow in order and returns them
 * as GDI bitmaps.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Media = System.Windows.Media;
using Graph = System.Windows;

namespace wpf_Sing_Saam_Pro
{
    /// <summary>
    /// Interaction logic for SlideCreater.xaml
    /// </summary>
    public partial class SlideCreater : UserControl
    {
        /// <summary>
        /// Collects every slide button made by import_Click; it is only added to.
        /// </summary>
        private List<Button> slidesimages = new List<Button>();
        
        public SlideCreater()
        {
            InitializeComponent();
        }

        private void import_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Office.Interop.PowerPoint.Application App = new Microsoft.Office.Interop.PowerPoint.Application();
                Microsoft.Office.Interop.PowerPoint.Presentation pptPres;
                string path = AppDomain.CurrentDomain.BaseDirectory;
                DirectoryInfo dir = new DirectoryInfo(path + "\\singsaamDB\\tmpSlides");
                if (!dir.Exists)
                    Directory.CreateDirectory(path + "\\singsaamDB\\tmpSlides");
                // Earlier exports are removed first, since this import writes slide0.png,
                // slide1.png and so on under the same names.
                foreach (FileInfo file in dir.GetFiles())
                {
                    file.Delete();
                }
              
                Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
                if (openFileDialog.ShowDialog() == true)
                {
                    
                        // Opens the chosen file with a window, not read-only and without repair.
                        pptPres = App.Presentations.Open2007(openFileDialog.FileName,MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoFalse);
                        int index = 0;
                        // Only the source strip is cleared here; slideshow keeps its existing
                        // targets and gains new ones.
                        ppslides.Children.Clear();
                        foreach (var slide in pptPres.Slides)
                        {
                            Microsoft.Office.Interop.PowerPoint.Slide pptSlide = slide as Microsoft.Office.Interop.PowerPoint.Slide;
                            pptSlide.Export(path + @"\singsaamDB\tmpSlides\slide" + index + ".png", "png", 0, 0);
                            Button slideButton = new Button();
                            slideButton.Margin = new Thickness(5);
                            slideButton.Click += new RoutedEventHandler(btn_Click);
                            slideButton.PreviewMouseMove += new MouseEventHandler(btn_PreviewMouseMove);
                            Image slideimage = new Image();
                            slideimage.Margin = new Thickness(5);
                            BitmapImage bi = new BitmapImage();
                            bi.BeginInit();
                            bi.UriSource = new Uri(path + @"\singsaamDB\tmpSlides\slide" + index + ".png");
                            // OnLoad reads the whole file at EndInit, so the PNG is not held open
                            // and the next import can delete it.
                            bi.CacheOption = BitmapCacheOption.OnLoad;
                            // Stops WPF from reusing a cached bitmap for the same URI, which would
                            // show the previous import's slide0.png.
                            bi.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                            bi.EndInit();
                            slideimage.Source = bi;
                            slideButton.Content = slideimage;
                            slidesimages.Add(slideButton);

                            ppslides.Children.Add(slideButton);
                            // One empty drop target per slide, so slideshow grows by as many
                            // targets as the presentation has slides.
                            Button dropButton = new Button();
                            dropButton.Height = 200;
                            dropButton.Background = new Media.SolidColorBrush(Media.Colors.WhiteSmoke);
                            dropButton.AllowDrop = true;
                            dropButton.Drop += new DragEventHandler(btn2_Drop);
                            dropButton.Style = Resources["dropbutton"] as Style;
                            slideshow.Children.Add(dropButton);
                            index++;
                        }
                    
                }
                App.Quit();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// Copies the dragged button's image source into the target; the dragged button keeps its
        /// own image, matching the Copy effect. The data must be a Button whose Content is an
        /// Image, as the buttons from import_Click are; any other drop (a file, say) is ignored.
        /// </summary>
        void btn2_Drop(object sender, DragEventArgs e)
        {
            Button btn = (Button)e.Data.GetData(typeof(Button));
            if (btn == null)
                return;
            Media.ImageSource source = (btn.Content as Image).Source;
            Image img= new Image();
            img.Source = source;
            (sender as Button).Content = img;
        }

        void btn_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // DoDragDrop blocks until the drop ends, and passes the button itself as the data that
            // btn2_Drop reads back by type.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                m_dragIndex++;
                Console.WriteLine("Dragged: " + m_dragIndex);
                DragDrop.DoDragDrop(sender as Button, sender as Button, DragDropEffects.Copy); 
                // Marks the move as handled so the button does not also process it as a normal
                // move.
                e.Handled = true; 
            }
        }
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Counts drag operations started on any slide button; the count is only written to the
        /// console.
        /// </summary>
        private int dragIndex;
        public int m_dragIndex
        {
            get { return dragIndex; }
            set { dragIndex = value; }
        }

        /// <summary>
        /// Finds the clicked button in slideshow and inserts an Add Slide button at its place, then
        /// an empty drop target after it. If the button is at 2, the new button goes to 2, the
        /// target to 3, and the clicked button moves to 4. If it is not found, index stays 0 and
        /// the pair goes to the front.
        /// </summary>
        private void add_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            int index = 0;
            for(int i =0;i<slideshow.Children.Count;i++)
            {
                if (btn == slideshow.Children[i])
                {
                    index = i;
                    break;
                }
            }
            Button addButton = new Button();
            // The new button gets this same handler, so it can add further pairs.
            addButton.Click += new RoutedEventHandler(add_Click);
            addButton.Content = "Add Slide";
            addButton.Margin = new Thickness(10);
            addButton.Width = 100;
            slideshow.Children.Insert(index,addButton);

            Button dropButton = new Button();
            dropButton.Height = 200;
            dropButton.Background = new Media.SolidColorBrush(Media.Colors.WhiteSmoke);
            dropButton.AllowDrop = true;
            dropButton.Drop += new DragEventHandler(btn2_Drop);
            dropButton.Style = Resources["dropbutton"] as Style;
            slideshow.Children.Insert(index+1, dropButton);
        }


        /// <summary>
        /// Walks slideshow in display order and takes only buttons whose Content is an Image, that
        /// is, targets filled by a drop. Empty targets and Add Slide buttons, whose content is
        /// text, are skipped, so the list order is the slide order.
        /// </summary>
        internal List<System.Drawing.Bitmap> GetItemSource()
        {
            List<System.Drawing.Bitmap> bitmaps = new List<System.Drawing.Bitmap>();
            foreach (var item in slideshow.Children)
                if (item is Button)
                {
                    Button btn = item as Button;
                    if (btn.Content is Image)
                    {
                        System.Drawing.Image img = ImageWpfToGDI((btn.Content as Image).Source);
                        // A BMP stream loads as a Bitmap, so the cast keeps the image.
                        bitmaps.Add(img as System.Drawing.Bitmap);
                    }
                }
            return bitmaps;
        }
        /// <summary>
        /// Encodes the WPF bitmap as BMP into memory, then loads that stream as a GDI+ image.
        /// </summary>
        private System.Drawing.Image ImageWpfToGDI(System.Windows.Media.ImageSource image)
        {
            MemoryStream MyMemoryStream = new MemoryStream();
            BmpBitmapEncoder BitmapEncoder = new BmpBitmapEncoder();
            // Dropped images come from BitmapImage, which is a BitmapSource.
            BitmapEncoder.Frames.Add(BitmapFrame.Create(image as System.Windows.Media.Imaging.BitmapSource));
            BitmapEncoder.Save(MyMemoryStream);
            MyMemoryStream.Flush();
            // The stream is left open because a GDI+ image loaded from a stream needs it for the
            // image's lifetime.
            System.Drawing.Image newimage = System.Drawing.Image.FromStream(MyMemoryStream);
            return newimage;
        }
    }
}
