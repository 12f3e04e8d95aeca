/*
 * Draws the Android look of FlatButton. The background is a rectangle in the element's fill
 * colour, with a 2 px border in its border colour and its corner radius, plus fixed padding. When
 * the button is checked, a white tick image is layered on top. The background is rebuilt when the
 * element is attached and again after every property change, so colour and checked-state changes
 * show at once.
 */
using System.ComponentModel;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Util;
using Android.Graphics;
using Rect = Android.Graphics.Rect;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Views;

[assembly: ExportRenderer(typeof(CustomRenderer.FlatButton), typeof(CustomRenderer.Android.FlatButtonRenderer))]
//https://developer.xamarin.com/guides/xamarin-forms/custom-renderer/button/
namespace CustomRenderer.Android
{
    public class FlatButtonRenderer : ButtonRenderer
    {
        public FlatButtonRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Passing null reruns the styling without calling the base element-change logic again;
            // any property change, not only style ones, causes a full rebuild.
            OnElementChanged(null);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            // Within this class, null comes only from OnElementPropertyChanged; the base call is
            // made only for real element changes.
            if (e != null)
            {
                base.OnElementChanged(e);
            }

            var Button = Element as FlatButton;
            // Returns when no element is attached or the element is not a FlatButton.
            if (Button == null)
            {
                return;
            }

            GradientDrawable gd = new GradientDrawable();
            gd.SetShape(ShapeType.Rectangle);
            gd.SetColor(Button.BackgroundColor.ToAndroid());
            gd.SetStroke(2, Button.BorderColor.ToAndroid());
            gd.SetCornerRadius(Button.CornerRadius);

            // Add padding
            Control.SetPadding(20, 10, 20, 10);

            // Add tick to end for Radio Group Buttons
            if (Button.Checked)
            {
                var layers = new Drawable[] { gd, GetDrawable("ic_white_tick") };
                LayerDrawable layerDrawable = new LayerDrawable(layers);
                // Insets layer 1, the tick, by 10 px on every side so it sits inside the border.
                layerDrawable.SetLayerInset(1, 10, 10, 10, 10);
                Control.SetBackground(layerDrawable);
            }
            else
            {
                Control.SetBackground(gd);
            }
            gd.Dispose();
            Button = null;
        }

        /// <summary>
        /// Finds the named drawable in this app's package and copies its bitmap into a new
        /// BitmapDrawable. Left gravity draws the image at its own size on the left instead of
        /// stretching it over the layer. A resource that is not a bitmap makes the cast throw.
        /// </summary>
        private BitmapDrawable GetDrawable(string imagePath)
        {
            int resID = this.Resources.GetIdentifier(imagePath, "drawable", this.Context.PackageName);
            var drawable = ContextCompat.GetDrawable(this.Context, resID);
            var bitmap = ((BitmapDrawable)drawable).Bitmap;
            BitmapDrawable bitmapDrawable = new BitmapDrawable(this.Resources, bitmap);
            bitmapDrawable.Gravity = GravityFlags.Left;
            return bitmapDrawable;
        }

        /// <summary>
        /// Converts dp to pixels using the screen metrics: 10 dp at density 2 gives 20 px.
        /// </summary>
        public static float DpToPixels(Context context, float valueInDp)
        {
            DisplayMetrics metrics = context.Resources.DisplayMetrics;
            return TypedValue.ApplyDimension(ComplexUnitType.Dip, valueInDp, metrics);
        }

        /// <summary>
        /// The inverse conversion, truncated: 25 px at density 2 gives 12.
        /// </summary>
        public static int PixelsToDp(Context context, float pixelValue)
        {
            return (int)(pixelValue / context.Resources.DisplayMetrics.Density);
        }

        /// <summary>
        /// Returns a baseline point that centres the text's measured bounds on rect: x moves left
        /// by half the text width and y moves down by half its height.
        /// </summary>
        private static PointF CenterText(Paint paint, RectF rect, string text)
        {
            Rect bounds = new Rect();
            paint.GetTextBounds(text, 0, text.Length, bounds);
            return new PointF(rect.CenterX() - bounds.Width() / 2,
                              rect.CenterY() + bounds.Height() / 2);
        }
    }
}
