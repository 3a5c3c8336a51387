/*
 * Shows a modal window for choosing a text style and returns the choice as a FontProperties
 * object. The window keeps its family, weight, style and brushes in dependency properties. Show
 * seeds them from the caller's defaults and opens the window with ShowDialog. The two button
 * handlers set SaveData and close the window, and Show then returns either a fresh FontProperties
 * built from the window or the defaults it was given.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace Dialogs
{
    /// <summary>
    /// Interaction logic for StyleDialog.xaml
    /// </summary>
    public partial class StyleDialog : Window
    {
        private bool dataPresent;

        public FontFamily myFontFamily
        {
            get { return (FontFamily)GetValue(myFontFamilyProperty); }
            set { SetValue(myFontFamilyProperty, value); }
        }
        /// <summary>
        /// The metadata default is created once, so every StyleDialog starts with that same
        /// FontFamily instance until it is set.
        /// </summary>
        public static readonly DependencyProperty myFontFamilyProperty =
            DependencyProperty.Register("myFontFamily", typeof(FontFamily), 
            typeof(StyleDialog), new PropertyMetadata(new FontFamily("Arial")));

        public FontWeight myFontWeight
        {
            get { return (FontWeight)GetValue(myFontWeightProperty); }
            set { SetValue(myFontWeightProperty, value); }
        }

        public static readonly DependencyProperty myFontWeightProperty =
            DependencyProperty.Register("myFontWeight", typeof(FontWeight), 
            typeof(StyleDialog), new PropertyMetadata(FontWeights.Normal));

        public FontStyle myFontStyle
        {
            get { return (FontStyle)GetValue(myFontStyleProperty); }
            set { SetValue(myFontStyleProperty, value); }
        }

        public static readonly DependencyProperty myFontStyleProperty =
            DependencyProperty.Register("myFontStyle", typeof(FontStyle), typeof(StyleDialog), 
            new PropertyMetadata(FontStyles.Normal));

        public SolidColorBrush myFontBackground
        {
            get { return (SolidColorBrush)GetValue(myFontBackgroundProperty); }
            set { SetValue(myFontBackgroundProperty, value); }
        }

        /// <summary>
        /// The default white brush is a single instance shared by all dialogs, not a new brush per
        /// window.
        /// </summary>
        public static readonly DependencyProperty myFontBackgroundProperty =
            DependencyProperty.Register("myFontBackground", typeof(SolidColorBrush), typeof(StyleDialog), 
            new PropertyMetadata(new SolidColorBrush(Colors.White)));

        public SolidColorBrush myFontForground
        {
            get { return (SolidColorBrush)GetValue(myFontForgroundProperty); }
            set { SetValue(myFontForgroundProperty, value); }
        }

        public static readonly DependencyProperty myFontForgroundProperty =
            DependencyProperty.Register("myFontForground", typeof(SolidColorBrush), typeof(StyleDialog), 
            new PropertyMetadata(new SolidColorBrush(Colors.Black)));

        /// <summary>
        /// The combo boxes must be filled by InitializeComponent before these loops run. Items are
        /// matched with ==, which compares SolidColorBrush by reference, so a brush of the same
        /// color but a different instance selects nothing.
        /// </summary>
        public StyleDialog(SolidColorBrush _Background, SolidColorBrush _Forground)
        {
            this.InitializeComponent();
            foreach (var color in comboBox.Items)
            {
                var item = (SolidColorBrush)color;
                if (item == _Background)
                {
                    comboBox.SelectedItem = item;
                    break;
                }
            }
            foreach (var color in comboBox1.Items)
            {
                var item = (SolidColorBrush)color;
                if (item == _Forground)
                {
                    comboBox1.SelectedItem = item;
                    break;
                }
            }
        }

        public static FontProperties Show(FontProperties _Defaults, string _DefaultText)
        {
            // The brushes go only to the constructor for preselection; unlike family, style and
            // weight, they are not assigned to myFontBackground or myFontForground here.
            StyleDialog wd = new StyleDialog(_Defaults._FontBackground,_Defaults._FontForground);
            wd.myFontFamily = _Defaults._FontFamily;
            wd.myFontStyle = _Defaults._FontStyle;
            wd.myFontWeight = _Defaults._FontWeight;
            
            wd.defaultTB.Text = _DefaultText;
            // ShowDialog blocks until the window closes. If it is closed without either button
            // handler running, SaveData keeps its initial false and the defaults are returned.
            wd.ShowDialog();
            // If SaveData is false, the result is the same _Defaults object that was passed in,
            // not a copy.
            if (wd.SaveData)
                return wd.getFontProperties();
            else
                return _Defaults;
        }

        private FontProperties getFontProperties()
        {
            // The new object refers to the dialog's current brush and family instances rather than
            // cloning them.
            return new FontProperties
            {
                _FontFamily = this.myFontFamily,
                _FontWeight = this.myFontWeight,
                _FontStyle = this.myFontStyle,
                _FontBackground = this.myFontBackground,
                _FontForground = this.myFontForground,
                
            };
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            SaveData = false;
            Close();

        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            SaveData = true;
            Close();
        }

        /// <summary>
        /// SaveData is backed by dataPresent, so it reads false until one of the button handlers
        /// sets it.
        /// </summary>
        public bool SaveData
        {
            get
            {
                return this.dataPresent;
            }
            set
            {
                this.dataPresent = value;
                
            }
        }
    }
}
