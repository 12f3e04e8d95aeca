/*
 * Maps a bound boolean to font attributes for one-way bindings.
 */
using System;
using Xamarin.Forms;

namespace TelviRa.Converter
{
    public class TrueFalseItalic : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // True gives italic; false, null or any non-bool value gives plain text with no
            // attributes.
            if (value is bool)
            {
                bool valBool = (bool)value;

                if (valBool)
                {
                    return FontAttributes.Italic;
                }

                return FontAttributes.None;
            }

            return FontAttributes.None;
        }

        /// <summary>
        /// Only one-way use works, since converting back always throws NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
