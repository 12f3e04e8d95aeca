/*
 * Styles FlatPicker on Android when its element changes. It sets padding and a layered background:
 * a rounded, bordered rectangle with a white or grey drop-down arrow image on top, chosen by
 * WhiteIcon. AddPickerStyles builds the layers from the element's colours and sizes, and
 * GetDrawable loads the arrow from the app's resources by name.
 */
using System;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Util;
using Android.Graphics;
using Rect = Android.Graphics.Rect;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Views;

[assembly: ExportRenderer(typeof(CustomRenderer.FlatPicker), typeof(CustomRenderer.Android.FlatPickerRenderer))]
namespace CustomRenderer.Android
{
    class FlatPickerRenderer : PickerRenderer
    {
        public FlatPickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Picker> e)
        {
            base.OnElementChanged(e);
            var Picker = Element as FlatPicker;
            if (Picker == null)
            {
                return;
            }

            // The 60 px left padding keeps the text clear of the arrow, which GetDrawable aligns
            // to the left.
            Control.SetPadding(60, 15, 15, 15);

            // Add Dropdown icon
            if (Picker.WhiteIcon)
            {
                Control.SetBackground(AddPickerStyles("ic_arrow_drop_down_white"));
            }
            else
            {
                Control.SetBackground(AddPickerStyles("ic_arrow_drop_down_grey"));
            }
        }

        public LayerDrawable AddPickerStyles(string imagePath)
        {
            // Reads Element again rather than taking it as a parameter. In this class it is called
            // only after OnElementChanged has confirmed the element is a FlatPicker.
            var Picker = Element as FlatPicker;

            GradientDrawable gd = new GradientDrawable();
            gd.SetShape(ShapeType.Rectangle);
            gd.SetColor(Picker.BackgroundColor.ToAndroid());
            gd.SetStroke(Picker.BorderWidth, Picker.BorderColor.ToAndroid());
            // A BorderRadius of 5 at density 2 gives a 10 px radius.
            gd.SetCornerRadius(DpToPixels(this.Context, Picker.BorderRadius));

            var layers = new Drawable[] { gd, GetDrawable(imagePath) };
            LayerDrawable layerDrawable = new LayerDrawable(layers);
            // Layer 1, the arrow, is inset 10 px from each edge of the background.
            layerDrawable.SetLayerInset(1, 10, 10, 10, 10);
            return layerDrawable;
        }

        /// <summary>
        /// Finds the named drawable in this app's package, copies its bitmap and left-aligns it; a
        /// resource that is not a bitmap makes the cast throw.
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

        public static float DpToPixels(Context context, float valueInDp)
        {
            DisplayMetrics metrics = context.Resources.DisplayMetrics;
            return TypedValue.ApplyDimension(ComplexUnitType.Dip, valueInDp, metrics);
        }

        public static int PixelsToDp(Context context, float pixelValue)
        {
            return (int)(pixelValue / context.Resources.DisplayMetrics.Density);
        }

        private static PointF CenterText(Paint paint, RectF rect, string text)
        {
            Rect bounds = new Rect();
            paint.GetTextBounds(text, 0, text.Length, bounds);
            return new PointF(rect.CenterX() - bounds.Width() / 2,
                              rect.CenterY() + bounds.Height() / 2);
        }
    }
}
