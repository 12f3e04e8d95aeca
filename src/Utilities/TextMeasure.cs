using Xamarin.Forms;

namespace TelviRa.Utilities
{
    public static class TextMeasure
    {
        /// <summary>
        /// Size of one line of text in the platform's font of that named size, taking an average
        /// character as 0.6 of the font size wide (bold 0.65).
        /// </summary>
        public static Size Measure(string text, FontAttributes attributes, NamedSize size)
        {
            double fontSize = Device.GetNamedSize(size, typeof(Label));
            double charWidth = fontSize * (attributes.HasFlag(FontAttributes.Bold) ? 0.65 : 0.6);
            return new Size((text ?? "").Length * charWidth, fontSize * 1.2);
        }
    }
}
