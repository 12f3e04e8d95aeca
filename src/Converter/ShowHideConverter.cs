/*
 * Maps a string to a boolean in both binding directions: true when it has content, and false for
 * null or an empty string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelviRa.Converter
{
    class ShowHideConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a string or null; a null casts fine and yields false, while any
            // other type throws.
            return !String.IsNullOrEmpty((string)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !String.IsNullOrEmpty((string)value);
        }
    }
}
