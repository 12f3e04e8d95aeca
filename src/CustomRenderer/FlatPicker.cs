/*
 * Extends the picker with a bindable icon flag and bindable border color, width and radius. Each
 * value is read and written through the BindableObject store, and an unset one returns its
 * registered default.
 */
using Xamarin.Forms;

namespace CustomRenderer
{
    class FlatPicker : Xamarin.Forms.Picker
    {
        public bool WhiteIcon
        {
            set { SetValue(WhiteIconProperty, value); }
            get { return (bool)GetValue(WhiteIconProperty); }
        }

        public Color BorderColor
        {
            set { SetValue(BorderColorProperty, value); }
            get { return (Color)GetValue(BorderColorProperty); }
        }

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
        /// Unlike the other bool flags in these controls, WhiteIcon defaults to true, so it reads
        /// true unless a binding or caller sets it false.
        /// </summary>
        public static readonly BindableProperty WhiteIconProperty =
            BindableProperty.Create("WhiteIcon", typeof(bool), typeof(FlatPicker),
                true, BindingMode.OneWay);

        /// <summary>
        /// The border defaults of gray, width 1 and radius 0 match those of the entry and frame, so
        /// all three start with the same border values.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create("BorderColor", typeof(Color), typeof(FlatPicker),
                Color.Gray, BindingMode.OneWay);

        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create("BorderWidth", typeof(int), typeof(FlatPicker),
                1, BindingMode.OneWay);

        public static readonly BindableProperty BorderRadiusProperty =
            BindableProperty.Create("BorderRadius", typeof(int), typeof(FlatPicker),
                0, BindingMode.OneWay);
    }
}
