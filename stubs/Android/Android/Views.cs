// Stand-in for Mono.Android's Android.Views (GravityFlags, View, ViewGroup) and Android.Widget
// (TextView, Button, EditText). A view keeps its size, padding, background and text; Draw(Canvas)
// records the background and padding, then calls OnDraw and DispatchDraw as Android does.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        FillHorizontal = 7,
        CenterVertical = 16,
        Center = 17,
        Top = 48,
        Bottom = 80,
        FillVertical = 112,
        Fill = 119,
        Start = 8388611,
        End = 8388613,
    }

    public class View : IDisposable
    {
        public View(Context context) { Context = context; }

        public Context Context { get; }
        public Android.Content.Res.Resources Resources => Context?.Resources ?? Android.Content.Res.Resources.System;

        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }

        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }

        public Drawable Background { get; private set; }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom;
        }

        public void SetBackground(Drawable background) { Background = background; }

        public void Layout(int l, int t, int r, int b)
        {
            Left = l; Top = t; Width = r - l; Height = b - t;
            // This stub always passes changed as true, so OnLayout runs on every Layout call;
            // Android passes whether the frame actually changed.
            OnLayout(true, l, t, r, b);
        }

        protected virtual void OnLayout(bool changed, int l, int t, int r, int b) { }

        /// <summary>Records background and padding, then OnDraw, then DispatchDraw (children).</summary>
        public virtual void Draw(Canvas canvas)
        {
            string name = GetType().Name;
            // This stub writes text lines to the canvas in place of pixels, and draws no
            // foreground or scrollbars as Android does.
            canvas.Record($"{name} {Width}x{Height}" +
                (PaddingLeft != 0 || PaddingTop != 0 || PaddingRight != 0 || PaddingBottom != 0
                    ? $" padding={PaddingLeft},{PaddingTop},{PaddingRight},{PaddingBottom}" : ""));
            if (Background != null)
                canvas.Record($"{name} background {Background}");
            OnDraw(canvas);
            DispatchDraw(canvas);
        }

        protected virtual void OnDraw(Canvas canvas) { }
        protected virtual void DispatchDraw(Canvas canvas) { }

        public bool IsDisposed { get; private set; }
        public void Dispose() { Dispose(true); }
        protected virtual void Dispose(bool disposing) { IsDisposed = true; }
    }

    public class ViewGroup : View
    {
        readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public IReadOnlyList<View> Children => _children;
        /// <summary>
        /// This stub does not check whether the child already has a parent; Android throws in that
        /// case. Adding the same view twice lists it twice here.
        /// </summary>
        public void AddView(View child) { _children.Add(child); }
        public void RemoveView(View child) { _children.Remove(child); }
        public void RemoveAllViews() { _children.Clear(); }

        /// <summary>Children fill the group.</summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            // Android's ViewGroup leaves onLayout abstract; this stub gives every child the
            // group's full size at its origin.
            foreach (var c in _children)
                c.Layout(0, 0, r - l, b - t);
        }

        protected override void DispatchDraw(Canvas canvas)
        {
            foreach (var c in _children)
                c.Draw(canvas);
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }

        public string Text { get; set; } = "";
        public string Hint { get; set; }
        public GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Start;
        public Color? TextColor { get; private set; }
        public float TextSize { get; set; } = 14f;

        public void SetTextColor(Color color) { TextColor = color; }

        protected override void OnDraw(Canvas canvas)
        {
            string text = string.IsNullOrEmpty(Text) && Hint != null ? $"hint '{Hint}'" : $"text '{Text}'";
            canvas.Record($"{GetType().Name} {text} gravity={Gravity}" + (TextColor != null ? " color=" + TextColor : ""));
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { Gravity = GravityFlags.Center; }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { Gravity = GravityFlags.CenterVertical | GravityFlags.Start; }
    }
}
