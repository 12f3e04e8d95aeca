/*
 * Paints GradientContentPage on Android with a horizontal two-colour gradient, from StartColor on
 * the left to EndColor on the right. The gradient is set as the page view's background when the
 * element changes.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomRenderer.GradientContentPage), typeof(CustomRenderer.Android.GradientContentPageRenderer))]
namespace CustomRenderer.Android
{
    public class GradientContentPageRenderer : PageRenderer
    {
        public GradientContentPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);
            var page = Element as GradientContentPage;
            if (page == null)
            {
                return;
            }

            var gradient = new GradientDrawable(GradientDrawable.Orientation.LeftRight,
            new int[] { page.StartColor.ToAndroid(),page.EndColor.ToAndroid() });

            // The colours are read only here, and this renderer has no property-change handler, so
            // later colour changes are not repainted by it.
            this.SetBackground(gradient);
        }
    }
}
