/*
 * Turns a bound double into three quarters of its value, giving a 4:3 ratio, in one direction
 * only.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace wpf_Sing_Saam_Pro
{
    class MyConverters
    {

    }

    public class RatioConverter : IValueConverter
    {
        public object Convert(object value,
                        Type targetType, object parameter,
                        CultureInfo culture)
        {
            double result;
            // Unboxes directly, so a value that is not a boxed double throws instead of
            // converting.
            result = (double)value;
            // Divides before multiplying: 800 becomes 200, then 600.
            result = result / 4;
            result = result * 3;
            return result;
        }
        public object ConvertBack(object value,
                        Type targetType, object parameter,
                        CultureInfo culture)
        {
            // Only one-way bindings can use this converter.
            throw new NotImplementedException();
        }
    }
    
}
