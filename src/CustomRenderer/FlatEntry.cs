/*
 * Extends the text entry with a bindable border color, width and radius. Each is stored through
 * SetValue and GetValue, and an unset one reads back as its registered default: gray, 1 and 0.
 */
using Xamarin.Forms;

namespace CustomRenderer
{
    class FlatEntry : Xamarin.Forms.Entry
    {
        public Color BorderColor
        {
            set { SetValue(BorderColorProperty, value); }
            get { return (Color)GetValue(BorderColorProperty); }
        }

        /// <summary>
        /// Width and radius are whole numbers (int), so fractional sizes cannot be stored.
        /// </summary>
        public int BorderWidth
        {
            set { SetValue(BorderWidthProperty, value); }
            get { return (int)GetValue(BorderWidthProperty); }
        }

        public int BorderRadius
        {
            set { SetValue(BorderRadiusProperty, value); }
            get { return (int)GetValue(BorderRadiusProperty); }
        }

        /// <summary>
        /// The name string given to Create matches the CLR property name, which property-change
        /// notifications and bindings by name rely on.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create("BorderColor", typeof(Color), typeof(FlatEntry),
                Color.Gray, BindingMode.OneWay);

        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create("BorderWidth", typeof(int), typeof(FlatEntry),
                1, BindingMode.OneWay);

        public static readonly BindableProperty BorderRadiusProperty =
            BindableProperty.Create("BorderRadius", typeof(int), typeof(FlatEntry),
                0, BindingMode.OneWay);
    }
}
