// Stand-in for Mono.Android's Android.Graphics.Drawables: Drawable, GradientDrawable, LayerDrawable,
// BitmapDrawable and ShapeType. They keep what was set (shape, colours, stroke, radius, layers, insets)
// and describe it with ToString(); nothing is painted.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;

namespace Android.Graphics.Drawables
{
    public enum ShapeType
    {
        Rectangle = 0, Oval = 1, Line = 2, Ring = 3,
    }

    public abstract class Drawable : IDisposable
    {
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Dispose only sets the flag here, whereas in Xamarin.Android it releases the Java object
        /// behind the drawable.
        /// </summary>
        public void Dispose() { IsDisposed = true; }
    }

    public class GradientDrawable : Drawable
    {
        public enum Orientation
        {
            TopBottom, TrBl, RightLeft, BrTl, BottomTop, BlTr, LeftRight, TlBr,
        }

        public GradientDrawable() { }

        public GradientDrawable(Orientation orientation, int[] colors)
        {
            GradientOrientation = orientation;
            Colors = colors?.Select(c => new Color(c)).ToArray();
        }

        public ShapeType Shape { get; private set; } = ShapeType.Rectangle;
        public Color? FillColor { get; private set; }
        public int StrokeWidth { get; private set; }
        public Color? StrokeColor { get; private set; }
        public float CornerRadius { get; private set; }
        public Orientation? GradientOrientation { get; private set; }
        public Color[] Colors { get; private set; }

        public void SetShape(ShapeType shape) { Shape = shape; }
        public void SetColor(int argb) { FillColor = new Color(argb); }
        public void SetColor(Color color) { FillColor = color; }
        public void SetStroke(int width, Color color) { StrokeWidth = width; StrokeColor = color; }
        public void SetCornerRadius(float radius) { CornerRadius = radius; }

        public override string ToString()
        {
            string s = "gradient " + Shape;
            if (GradientOrientation != null)
                s += $" {GradientOrientation} [{string.Join(", ", Colors ?? new Color[0])}]";
            if (FillColor != null) s += " fill=" + FillColor;
            if (StrokeColor != null) s += $" stroke={StrokeWidth} {StrokeColor}";
            if (CornerRadius != 0) s += " radius=" + Canvas.F(CornerRadius);
            return s;
        }
    }

    public class LayerDrawable : Drawable
    {
        readonly int[][] _insets;

        public LayerDrawable(Drawable[] layers)
        {
            // Null layers give an empty list here, while Android's LayerDrawable throws on a null
            // array.
            Layers = layers ?? new Drawable[0];
            _insets = new int[Layers.Count][];
        }

        public IReadOnlyList<Drawable> Layers { get; }

        public void SetLayerInset(int index, int l, int t, int r, int b) { _insets[index] = new[] { l, t, r, b }; }

        /// <summary>Insets of layer index as {left, top, right, bottom}, or null when none was set.</summary>
        public int[] GetLayerInset(int index) => _insets[index];

        public override string ToString()
        {
            var parts = Layers.Select((d, i) => d + (_insets[i] == null ? "" : " inset=" + string.Join(",", _insets[i])));
            return "layers[" + string.Join("; ", parts) + "]";
        }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable() { }
        /// <summary>
        /// res is ignored here; Android uses it to set the bitmap's target density.
        /// </summary>
        public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap) { Bitmap = bitmap; }

        public Bitmap Bitmap { get; }
        public GravityFlags Gravity { get; set; } = GravityFlags.Fill;

        public override string ToString() => $"bitmap {Bitmap} gravity={Gravity}";
    }
}
