/*
 * Gives a label a second bindable text and a strike flag for it. Both are kept in the
 * BindableObject property store alongside the label's own text.
 */
using Xamarin.Forms;

namespace CustomRenderer
{
    class FlatLabel : Xamarin.Forms.Label
    {
        public string SubLabel
        {
            set { SetValue(SubLabelProperty, value); }
            get { return (string)GetValue(SubLabelProperty); }
        }

        public bool SubLabelStrike
        {
            set { SetValue(SubLabelStrikeProperty, value); }
            get { return (bool)GetValue(SubLabelStrikeProperty); }
        }

        /// <summary>
        /// Defaults to an empty string rather than null, so an unset SubLabel reads as empty text.
        /// </summary>
        public static readonly BindableProperty SubLabelProperty =
            BindableProperty.Create("SubLabel", typeof(string), typeof(FlatLabel),
                "", BindingMode.OneWay);

        /// <summary>
        /// Reads false unless it is set.
        /// </summary>
        public static readonly BindableProperty SubLabelStrikeProperty =
            BindableProperty.Create("SubLabelStrike", typeof(bool), typeof(FlatLabel),
                false, BindingMode.OneWay);
    }
}
