/*
 * Adds bindable border color, width and radius to a Frame. These mirror the entry's border
 * properties and use the same defaults of gray, 1 and 0, held in the BindableObject store.
 */
using Xamarin.Forms;

namespace CustomRenderer
{
    class FlatFrame : Frame
    {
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
        /// With BindingMode.OneWay as the default, a binding that does not name a mode copies
        /// values only from source to frame.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create("BorderColor", typeof(Color), typeof(FlatFrame), 
                Color.Gray, BindingMode.OneWay);

        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create("BorderWidth", typeof(int), typeof(FlatFrame), 
                1, BindingMode.OneWay);

        /// <summary>
        /// A radius of 0 is the value read when none is set.
        /// </summary>
        public static readonly BindableProperty BorderRadiusProperty =
            BindableProperty.Create("BorderRadius", typeof(int), typeof(FlatFrame), 
                0, BindingMode.OneWay);
    }
}
