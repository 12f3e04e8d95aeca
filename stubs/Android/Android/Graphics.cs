// Stand-in for Mono.Android's Android.Graphics: Color, Rect/RectF/PointF, Bitmap (a named placeholder),
// Paint (with rough text metrics) and Canvas. Nothing is rasterised: Canvas records each draw call as
// a line of text in Ops, so a host can list what a renderer drew.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Android.Graphics
{
    public struct Color
    {
        readonly uint _argb;

        public Color(int argb) { _argb = unchecked((uint)argb); }
        public Color(byte r, byte g, byte b, byte a) { _argb = ((uint)a << 24) | ((uint)r << 16) | ((uint)g << 8) | b; }
        public Color(int r, int g, int b, int a = 255) : this((byte)r, (byte)g, (byte)b, (byte)a) { }

        public byte A => (byte)(_argb >> 24);
        public byte R => (byte)(_argb >> 16);
        public byte G => (byte)(_argb >> 8);
        public byte B => (byte)_argb;

        public int ToArgb() => unchecked((int)_argb);
        public static implicit operator int(Color c) => c.ToArgb();

        // Named colours as in the .NET colour table.
        public static Color Black => Named(System.Drawing.Color.Black);
        public static Color White => Named(System.Drawing.Color.White);
        public static Color Red => Named(System.Drawing.Color.Red);
        public static Color Green => Named(System.Drawing.Color.Green);
        public static Color Yellow => Named(System.Drawing.Color.Yellow);
        public static Color Orange => Named(System.Drawing.Color.Orange);
        public static Color Gray => Named(System.Drawing.Color.Gray);
        public static Color Transparent => new Color(0);

        static Color Named(System.Drawing.Color c) => new Color(c.ToArgb());

        public override string ToString() => "#" + _argb.ToString("X8");
    }

    public class Rect : IDisposable
    {
        public Rect() { }
        public Rect(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }

        public int Left { get; set; }
        public int Top { get; set; }
        public int Right { get; set; }
        public int Bottom { get; set; }

        public int Width() => Right - Left;
        public int Height() => Bottom - Top;
        public void Set(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public bool IsDisposed { get; private set; }
        public void Dispose() { IsDisposed = true; }
        public override string ToString() => $"({Left},{Top})-({Right},{Bottom})";
    }

    public class RectF : IDisposable
    {
        public RectF() { }
        public RectF(Rect r) : this(r.Left, r.Top, r.Right, r.Bottom) { }
        public RectF(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }

        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }

        public float Width() => Right - Left;
        public float Height() => Bottom - Top;
        public float CenterX() => (Left + Right) / 2f;
        public float CenterY() => (Top + Bottom) / 2f;
        public bool IsDisposed { get; private set; }
        public void Dispose() { IsDisposed = true; }
        public override string ToString() => $"({Canvas.F(Left)},{Canvas.F(Top)})-({Canvas.F(Right)},{Canvas.F(Bottom)})";
    }

    public class PointF
    {
        public PointF() { }
        public PointF(float x, float y) { X = x; Y = y; }
        public float X { get; set; }
        public float Y { get; set; }
        public override string ToString() => $"({Canvas.F(X)},{Canvas.F(Y)})";
    }

    /// <summary>No pixels: a named placeholder (the resource it came from) with a size.</summary>
    public class Bitmap : IDisposable
    {
        internal Bitmap(string name, int width, int height) { Name = name; Width = width; Height = height; }

        public string Name { get; }
        public int Width { get; }
        public int Height { get; }
        /// <summary>
        /// Dispose does nothing here and sets no flag, whereas Xamarin.Android releases the Java
        /// bitmap.
        /// </summary>
        public void Dispose() { }
        public override string ToString() => $"'{Name}' {Width}x{Height}";
    }

    public class Paint : IDisposable
    {
        public sealed class Style
        {
            readonly string _name;
            Style(string name) { _name = name; }
            public static readonly Style Fill = new Style("Fill");
            public static readonly Style Stroke = new Style("Stroke");
            public static readonly Style FillAndStroke = new Style("FillAndStroke");
            public override string ToString() => _name;
        }

        public Paint() { }

        public Color Color { get; set; } = new Color(unchecked((int)0xFF000000));
        public float TextSize { get; set; } = 12f;
        public bool AntiAlias { get; set; }
        public float StrokeWidth { get; set; }
        public bool StrikeThruText { get; set; }
        public Style CurrentStyle { get; private set; } = Style.Fill;

        public void SetStyle(Style style) { CurrentStyle = style; }

        /// <summary>Rough metrics: 0.55 em per character, cap height 0.7 em; bounds are relative to the baseline.</summary>
        public void GetTextBounds(string text, int start, int end, Rect bounds)
        {
            // The text is never read here. Only end - start counts, so every character gets the
            // same width, whereas Android measures the actual glyphs of the typeface. For example,
            // TextSize 12 and 5 characters give a width of round(33) = 33 and a height of
            // round(8.4) = 8, so the bounds are (0,-8)-(33,0).
            int n = Math.Max(0, end - start);
            int w = (int)Math.Round(TextSize * 0.55f * n);
            int h = n == 0 ? 0 : (int)Math.Round(TextSize * 0.7f);
            bounds.Set(0, -h, w, 0);
        }

        /// <summary>
        /// Null text measures as 0 here, where Android throws. The width is also just the character
        /// count times 0.55 em.
        /// </summary>
        public float MeasureText(string text) => TextSize * 0.55f * (text?.Length ?? 0);

        public bool IsDisposed { get; private set; }
        public void Dispose() { IsDisposed = true; }

        internal string Describe(bool withText)
        {
            string s = $"{CurrentStyle} {Color}";
            if (StrokeWidth != 0) s += " stroke=" + Canvas.F(StrokeWidth);
            if (withText) s += " size=" + Canvas.F(TextSize);
            if (withText && StrikeThruText) s += " strike";
            return "[" + s + "]";
        }
    }

    /// <summary>Records every draw call as a line of text (see Ops).</summary>
    public class Canvas : IDisposable
    {
        public Canvas() : this(0, 0) { }
        public Canvas(int width, int height) { Width = width; Height = height; }

        public int Width { get; }
        public int Height { get; }
        /// <summary>
        /// ClipBounds is always the full canvas here, while Android returns the current clip, which
        /// clipping calls and transforms can shrink. A Canvas built without a size reports 0x0.
        /// </summary>
        public Rect ClipBounds => new Rect(0, 0, Width, Height);

        /// <summary>What was drawn, in order.</summary>
        public List<string> Ops { get; } = new List<string>();

        public void Record(string op) { Ops.Add(op); }

        public void DrawCircle(float cx, float cy, float radius, Paint paint)
            => Record($"circle at ({F(cx)},{F(cy)}) r={F(radius)} {paint.Describe(false)}");

        public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint)
            => Record($"line ({F(startX)},{F(startY)})-({F(stopX)},{F(stopY)}) {paint.Describe(false)}");

        public void DrawRect(RectF rect, Paint paint)
            => Record($"rect {rect} {paint.Describe(false)}");

        public void DrawRect(float left, float top, float right, float bottom, Paint paint)
            => DrawRect(new RectF(left, top, right, bottom), paint);

        public void DrawText(string text, float x, float y, Paint paint)
            => Record($"text '{text}' at ({F(x)},{F(y)}) {paint.Describe(true)}");

        /// <summary>
        /// Dispose does nothing here, so Ops stays readable after disposal.
        /// </summary>
        public void Dispose() { }

        internal static string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
