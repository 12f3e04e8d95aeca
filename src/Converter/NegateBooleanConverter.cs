/*
 * Binding converter that returns the inverse of a boolean in both directions.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelviRa.Converter
{
    public class NegateBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a bool; a null or any other type makes the cast throw.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
