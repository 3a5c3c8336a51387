namespace Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows;
    using System.ComponentModel;


    /// <summary>
    /// Five appearance settings passed into and out of StyleDialog. Font size is not part of them,
    /// because ApplyFont always sets 11.
    /// </summary>
    public class FontProperties {
        private FontFamily __FontFamily;
        private FontWeight __FontWeight;
        private FontStyle __FontStyle;
        private SolidColorBrush __FontBackground;
        private SolidColorBrush __FontForground;

        public FontFamily _FontFamily
        {
            get { return __FontFamily; }
            set { __FontFamily = value; }
        }

        public FontWeight _FontWeight
        {
            get { return __FontWeight; }
            set { __FontWeight = value; }
        }

        public FontStyle _FontStyle
        {
            get { return __FontStyle; }
            set { __FontStyle = value; }
        }

        public SolidColorBrush _FontBackground
        {
            get { return __FontBackground; }
            set { __FontBackground = value; }
        }

        public SolidColorBrush _FontForground
        {
            get { return __FontForground; }
            set { __FontForground = value; }
        }

        /// <summary>
        /// Leaves every reference null. The object initializers below and in StyleDialog use this
        /// constructor.
        /// </summary>
        public FontProperties() {
        }

        /// <summary>
        /// The flag is never read. Any value gives Arial at normal weight and style, with black
        /// text on white.
        /// </summary>
        public FontProperties(bool _default) {
            this._FontFamily = new FontFamily("Arial");
            this._FontWeight = FontWeights.Normal;
            this._FontStyle = FontStyles.Normal;
            this._FontBackground = new SolidColorBrush(Colors.White);
            this._FontForground = new SolidColorBrush(Colors.Black);
        }

        /// <summary>
        /// Copies references only, so both objects share the same FontFamily and brush instances.
        /// </summary>
        public FontProperties(FontProperties fp) {
            this._FontFamily = fp._FontFamily;
            this._FontWeight = fp._FontWeight;
            this._FontStyle = fp._FontStyle;
            this._FontBackground = fp._FontBackground;
            this._FontForground = fp._FontForground;
        }

        public FontProperties(FontFamily FontFamily, FontWeight FontWeight, FontStyle FontStyle, SolidColorBrush FontBackground, SolidColorBrush FontForground)
        {
            this._FontFamily = FontFamily;
            this._FontWeight = FontWeight;
            this._FontStyle = FontStyle;
            this._FontBackground = FontBackground;
            this._FontForground = FontForground;
        }

        /// <summary>
        /// FontSize is fixed at 11, the same size as the preview TextBlock in StyleDialog, so
        /// applied text looks as it did in the preview.
        /// </summary>
        public static void ApplyFont(System.Windows.Controls.Control control, FontProperties font) {
            control.FontFamily = font._FontFamily;
            control.FontSize = 11;
            control.FontStyle = font._FontStyle;
            control.FontWeight = font._FontWeight;
            control.Foreground = font._FontForground;
            control.Background = font._FontBackground;
        }

        /// <summary>
        /// TextBlock derives from FrameworkElement, not Control, so it needs its own overload. Keep
        /// both overloads setting the same values.
        /// </summary>
        public static void ApplyFont(System.Windows.Controls.TextBlock control, FontProperties font)
        {
            control.FontFamily = font._FontFamily;
            control.FontSize = 11;
            control.FontStyle = font._FontStyle;
            control.FontWeight = font._FontWeight;
            control.Foreground = font._FontForground;
            control.Background = font._FontBackground;
        }

        /// <summary>
        /// Background and Foreground must both be non-null SolidColorBrushes. A null background, or
        /// any other brush type, makes the casts or the Color reads throw.
        /// </summary>
        public static FontProperties GetControlFont(TextBlock control) {
            SolidColorBrush backgroundBrush = (SolidColorBrush)control.Background;
            System.Windows.Media.Color backgroundColor = backgroundBrush.Color;
            SolidColorBrush foregroundBrush = (SolidColorBrush)control.Foreground;
            System.Windows.Media.Color foregroundColor = foregroundBrush.Color;
            // New brushes are built from the colours, so the result shares no brush object with
            // the control. StyleDialog preselects colours by reference, so these brushes never
            // match a combo box item.
            var background = new SolidColorBrush(backgroundColor);
            var foreground = new SolidColorBrush(foregroundColor);

            return new FontProperties { 
                _FontFamily = control.FontFamily,
                _FontStyle = control.FontStyle, 
                _FontWeight = control.FontWeight, 
                _FontForground = foreground, 
                _FontBackground = background 
            };
        }
    }
}

namespace Dialogs.Properties {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the single instance so that reads and writes of settings are locked
        /// across threads.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
    }
}

namespace Dialogs {
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Follow steps 1a or 1b and then 2 to use this custom control in a XAML file.
    ///
    /// Step 1a) Using this custom control in a XAML file that exists in the current project.
    /// Add this XmlNamespace attribute to the root element of the markup file where it is 
    /// to be used:
    ///
    ///     xmlns:MyNamespace="clr-namespace:Dialogs"
    ///
    ///
    /// Step 1b) Using this custom control in a XAML file that exists in a different project.
    /// Add this XmlNamespace attribute to the root element of the markup file where it is 
    /// to be used:
    ///
    ///     xmlns:MyNamespace="clr-namespace:Dialogs;assembly=Dialogs"
    ///
    /// You will also need to add a project reference from the project where the XAML file lives
    /// to this project and Rebuild to avoid compilation errors:
    ///
    ///     Right click on the target project in the Solution Explorer and
    ///     "Add Reference"->"Projects"->[Browse to and select this project]
    ///
    ///
    /// Step 2)
    /// Go ahead and use your control in the XAML file.
    ///
    ///     <MyNamespace:CustomControl1/>
    ///
    /// </summary>
    public class CustomControl1 : Control
    {
        static CustomControl1()
        {
            // Makes WPF look up a default style keyed to CustomControl1. Without this, the control
            // takes Control's default style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomControl1), new FrameworkPropertyMetadata(typeof(CustomControl1)));
        }
    }
}

namespace Dialogs.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // This class was auto-generated by the StronglyTypedResourceBuilder
    // class via a tool like ResGen or Visual Studio.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the /str option, or rebuild your VS project.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is created on first use and reused on every later call.
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dialogs.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
    }
}
namespace Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;
    using System.Windows;

    /// <summary>
    /// Process-wide lists, built lazily. StyleDialog's list box and combo boxes bind to them
    /// through x:Static.
    /// </summary>
    public class FontsWrapper
    {
        public static ICollection<FontWeight> GetFontWeights()
        {
            // The first call fills the list. Every later call returns it unchanged without
            // reflecting again.
            if (fontWeights == null)
                fontWeights = new List<FontWeight>();
            else return fontWeights;
            var all = typeof(FontWeights);
            foreach (var prop in all.GetProperties().Where(s => s.PropertyType == typeof(FontWeight)))
            {
                // Several FontWeights members share one value, such as Normal and Regular.
                // Duplicates are skipped so each weight is listed once.
                if (fontWeights.Contains((FontWeight)prop.GetValue(null, null)))
                    continue;
                fontWeights.Add((FontWeight)prop.GetValue(null, null));
            }
            return fontWeights;
        }

        #region public propeties

        public static ICollection<FontWeight> FontWeights
        {
            // GetFontWeights already stores the list in fontWeights, so this assignment only
            // repeats it.
            get { return fontWeights ?? (fontWeights = GetFontWeights());  }
        }

        public static ICollection<FontStyle> FontStyles
        {
            get { return fontStyles ?? (fontStyles = GetFontStyles()); }
        }

        public static ICollection<FontFamily> FontFamilies
        {
            get { return fontFamilies ?? (fontFamilies = GetFontFamilies()); }
        }

        public static ICollection<SolidColorBrush> FontColors
        {
            get { return fontColors ?? (fontColors = GetfontColors()); }
        }
        #endregion

        #region inner get properties

        public static ICollection<FontStyle> GetFontStyles()
        {
            // The Style combo box shows the styles in this order.
            return fontStyles ?? (fontStyles = new List<FontStyle> { System.Windows.FontStyles.Italic, System.Windows.FontStyles.Normal, System.Windows.FontStyles.Oblique, });
        }

        public static ICollection<FontFamily> GetFontFamilies()
        {
            // Cached after the first call, so the same collection is returned for the life of the
            // process.
            return fontFamilies ?? (fontFamilies = Fonts.SystemFontFamilies);
        }

        /// <summary>
        /// Builds one new brush per named Colors property, with no duplicate check. Colours that
        /// share a value, such as Aqua and Cyan, appear twice as separate brush objects.
        /// StyleDialog compares brushes by reference, so a brush only matches if it came from this
        /// list.
        /// </summary>
        private static ICollection<SolidColorBrush> GetfontColors()
        {
            if (fontColors == null)
                fontColors = new List<SolidColorBrush>();
            else return fontColors;
            var all = typeof(Colors);
            foreach (var prop in all.GetProperties().Where(s => s.PropertyType == typeof(Color)))
            {
                fontColors.Add(new SolidColorBrush((Color)prop.GetValue(null, null)));
            }
            return fontColors;
        }
        #endregion

        #region properties

        /// <summary>
        /// Null until first requested, then shared by every dialog. Nothing locks the first build.
        /// </summary>
        static ICollection<FontWeight> fontWeights;
        static ICollection<FontStyle> fontStyles;
        static ICollection<FontFamily> fontFamilies;
        static ICollection<SolidColorBrush> fontColors;

        #endregion
    }
}
