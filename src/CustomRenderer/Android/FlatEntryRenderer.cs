/*
 * Gives FlatEntry on Android a rounded-rectangle background built from the element's fill colour,
 * border width, border colour and border radius, with 15 px padding on every side. The styling is
 * applied only when the element changes, not on later property changes.
 */
using System;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Util;
using Android.Graphics;
using Rect = Android.Graphics.Rect;
using Android.Graphics.Drawables;

[assembly: ExportRenderer(typeof(CustomRenderer.FlatEntry), typeof(CustomRenderer.Android.FlatEntryRenderer))]
namespace CustomRenderer.Android
{
    class FlatEntryRenderer : EntryRenderer
    {
        public FlatEntryRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            var entry = Element as FlatEntry;
            if (entry == null)
            {
                return;
            }

            GradientDrawable gd = new GradientDrawable();
            gd.SetShape(ShapeType.Rectangle);
            gd.SetColor(entry.BackgroundColor.ToAndroid());
            // Border width is passed through unchanged, so it counts as pixels, while the radius
            // below is converted from dp.
            gd.SetStroke(entry.BorderWidth, entry.BorderColor.ToAndroid());
            // A BorderRadius of 8 at density 3 gives a 24 px corner radius.
            gd.SetCornerRadius(DpToPixels(this.Context, entry.BorderRadius));
            Control.SetPadding(15, 15, 15, 15);
            Control.SetBackground(gd);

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
