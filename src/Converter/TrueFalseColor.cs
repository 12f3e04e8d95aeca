/*
 * Maps a bound boolean to a text color for one-way bindings.
 */
using System;
using Xamarin.Forms;

namespace TelviRa.Converter
{
    public class TrueFalseColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // True gives green; false, null or any non-bool value gives black.
            if (value is bool)
            {
                bool valBool = (bool)value;

                if (valBool)
                {
                    return Color.Green;
                }

                return Color.Black;
            }

            return Color.Black;
        }

        /// <summary>
        /// Writing back is not supported, so a two-way binding that pushes a value throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
