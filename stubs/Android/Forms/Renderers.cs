// Stand-in for Xamarin.Forms.Platform.Android's renderer layer: ExportRenderer attributes, the
// renderer bases src's custom renderers derive from (VisualElementRenderer, ViewRenderer, ButtonRenderer,
// EntryRenderer, PickerRenderer, LabelRenderer, PageRenderer, FrameRenderer), ElementChangedEventArgs,
// ColorExtensions.ToAndroid, and Platform: create the registered renderer for an element and draw it
// into a recording Canvas. Default renderers copy the element's text onto a native view; no layout or
// pixels are produced.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Graphics;
using Xamarin.Forms.Internals;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;
using AColor = Android.Graphics.Color;
using ATextView = Android.Widget.TextView;
using AButton = Android.Widget.Button;
using AEditText = Android.Widget.EditText;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.Button), typeof(Xamarin.Forms.Platform.Android.ButtonRenderer))]
[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.Entry), typeof(Xamarin.Forms.Platform.Android.EntryRenderer))]
[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.Picker), typeof(Xamarin.Forms.Platform.Android.PickerRenderer))]
[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.Label), typeof(Xamarin.Forms.Platform.Android.LabelRenderer))]
[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.Page), typeof(Xamarin.Forms.Platform.Android.PageRenderer))]
[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.Frame), typeof(Xamarin.Forms.Platform.Android.FrameRenderer))]

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
        public ExportRendererAttribute(Type handler, Type target, Type[] supportedVisuals) : base(handler, target, supportedVisuals) { }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportCellAttribute : HandlerAttribute
    {
        public ExportCellAttribute(Type handler, Type target) : base(handler, target) { }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportImageSourceHandlerAttribute : HandlerAttribute
    {
        public ExportImageSourceHandlerAttribute(Type handler, Type target) : base(handler, target) { }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public static class ColorExtensions
    {
        /// <summary>Channels scaled to 0..255 and clamped, so Color.Default (-1) becomes transparent.</summary>
        public static AColor ToAndroid(this Color self)
        {
            static byte B(double v) => (byte)Math.Clamp(Math.Round(v * 255), 0, 255);
            return new AColor(B(self.R), B(self.G), B(self.B), B(self.A));
        }
    }

    public interface IVisualElementRenderer : IRegisterable, IDisposable
    {
        VisualElement Element { get; }
        AView View { get; }
        void SetElement(VisualElement element);
    }

    public abstract class VisualElementRenderer<TElement> : AViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context) { }

        public TElement Element { get; private set; }
        VisualElement IVisualElementRenderer.Element => Element;
        public AView View => this;

        public event EventHandler<ElementChangedEventArgs<TElement>> ElementChanged;

        /// <summary>
        /// An element of the wrong type fails here with an InvalidCastException from the cast,
        /// whereas Xamarin.Forms checks the type first and throws ArgumentException.
        /// </summary>
        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        /// <summary>
        /// Null is accepted and only detaches the old element, whereas Xamarin.Forms throws
        /// ArgumentNullException. Unlike Xamarin.Forms, this stub also creates no renderers for
        /// child elements and applies no common properties, such as background or visibility, on
        /// setting the element.
        /// </summary>
        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null) old.PropertyChanged -= ElementPropertyChangedHandler;
            Element = element;
            if (element != null) element.PropertyChanged += ElementPropertyChangedHandler;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
        }

        void ElementPropertyChangedHandler(object sender, PropertyChangedEventArgs e) => OnElementPropertyChanged(sender, e);

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) => ElementChanged?.Invoke(this, e);

        /// <summary>
        /// This is empty in the stub, whereas the Xamarin.Forms base reacts to common properties
        /// such as background color.
        /// </summary>
        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null) Element.PropertyChanged -= ElementPropertyChangedHandler;
            base.Dispose(disposing);
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context) { }

        public TNativeView Control { get; private set; }

        /// <summary>
        /// The stub builds the native view by reflection with the context, whereas the
        /// Xamarin.Forms base returns null and leaves creating the control to the derived renderer.
        /// </summary>
        protected virtual TNativeView CreateNativeControl() => (TNativeView)Activator.CreateInstance(typeof(TNativeView), Context);

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null) RemoveView(Control);
            Control = control;
            if (control != null) { AddView(control); control.Layout(0, 0, Width, Height); }
        }

        /// <summary>Creates Control for a new element before the base raises ElementChanged.</summary>
        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            if (e.NewElement != null && Control == null)
                SetNativeControl(CreateNativeControl());
            base.OnElementChanged(e);
        }
    }

    /// <summary>Base for the default text renderers: copies the element's text onto Control on change.</summary>
    public abstract class TextViewRenderer<TView, TNativeView> : ViewRenderer<TView, TNativeView> where TView : View where TNativeView : ATextView
    {
        protected TextViewRenderer(Context context) : base(context) { }

        protected abstract string ElementText { get; }
        protected virtual string ElementHint => null;

        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null) UpdateText();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            UpdateText();
        }

        void UpdateText()
        {
            if (Control == null || Element == null) return;
            Control.Text = ElementText ?? "";
            Control.Hint = ElementHint;
        }
    }

    /// <summary>
    /// Only the text reaches the native button; Xamarin.Forms also applies font, text color and
    /// image.
    /// </summary>
    public class ButtonRenderer : TextViewRenderer<Button, AButton>
    {
        public ButtonRenderer(Context context) : base(context) { }
        protected override string ElementText => Element.Text;
    }

    public class EntryRenderer : TextViewRenderer<Entry, AEditText>
    {
        public EntryRenderer(Context context) : base(context) { }
        /// <summary>
        /// A password becomes one bullet per character in Control.Text itself, whereas
        /// Xamarin.Forms keeps the real text and masks it through the input type.
        /// </summary>
        protected override string ElementText => Element.IsPassword && !string.IsNullOrEmpty(Element.Text) ? new string('•', Element.Text.Length) : Element.Text;
        protected override string ElementHint => Element.Placeholder;
    }

    public class PickerRenderer : TextViewRenderer<Picker, AEditText>
    {
        public PickerRenderer(Context context) : base(context) { }
        protected override string ElementText => Element.SelectedIndex >= 0 && Element.Items != null && Element.SelectedIndex < Element.Items.Count ? Element.Items[Element.SelectedIndex] : "";
        protected override string ElementHint => Element.Title;
    }

    public class LabelRenderer : TextViewRenderer<Label, ATextView>
    {
        public LabelRenderer(Context context) : base(context) { }
        /// <summary>
        /// Formatted text is flattened to plain text with no span styling, whereas Xamarin.Forms
        /// shows styled spans.
        /// </summary>
        protected override string ElementText => Element.FormattedText != null ? Element.FormattedText.ToString() : Element.Text;
    }

    public class PageRenderer : VisualElementRenderer<Page>
    {
        public PageRenderer(Context context) : base(context) { }
    }

    /// <summary>
    /// The stub draws no background, border or shadow, unlike Xamarin.Forms.
    /// </summary>
    public class FrameRenderer : VisualElementRenderer<Frame>
    {
        public FrameRenderer(Context context) : base(context) { }
    }

    /// <summary>Renderer for elements nothing is registered for.</summary>
    public class DefaultRenderer : VisualElementRenderer<VisualElement>
    {
        public DefaultRenderer(Context context) : base(context) { }
    }

    /// <summary>
    /// The platform side that creates renderers. CreateRendererFor does what Android's platform does:
    /// look up the registered renderer ([assembly: ExportRenderer]), construct it with the context, set
    /// the element (OnElementChanged with (null, element)) and follow PropertyChanged. Draw lays the
    /// renderer out at the element's size (dp × density) and records what it draws.
    /// </summary>
    public static class Platform
    {
        static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> s_renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();

        public static IVisualElementRenderer CreateRendererFor(VisualElement element, Context context = null)
        {
            if (element == null) throw new ArgumentNullException(nameof(element));
            context = context ?? Forms.Context ?? AndroidHost.ApplicationContext;
            var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, context)
                ?? new DefaultRenderer(context);
            renderer.SetElement(element);
            s_renderers.AddOrUpdate(element, renderer);
            return renderer;
        }

        public static IVisualElementRenderer GetRenderer(VisualElement element)
            => element != null && s_renderers.TryGetValue(element, out var r) ? r : null;

        public static IVisualElementRenderer GetOrCreateRenderer(VisualElement element, Context context = null)
            => GetRenderer(element) ?? CreateRendererFor(element, context);

        /// <summary>Lays the renderer out (see Layout) and draws it into a new recording Canvas; returns its Ops.</summary>
        public static IReadOnlyList<string> Draw(IVisualElementRenderer renderer)
        {
            Layout(renderer);
            var view = renderer.View;
            var canvas = new Canvas(view.Width, view.Height);
            view.Draw(canvas);
            return canvas.Ops;
        }

        /// <summary>The element's renderer (created when missing), drawn: see Draw(IVisualElementRenderer).</summary>
        public static IReadOnlyList<string> Draw(VisualElement element, Context context = null)
            => Draw(GetOrCreateRenderer(element, context));

        /// <summary>Sizes the renderer's view to the element's bounds in pixels, or to an estimate when it has no layout.</summary>
        public static void Layout(IVisualElementRenderer renderer)
        {
            var element = renderer.Element;
            float density = renderer.View.Resources.DisplayMetrics.Density;
            double w = element?.Width ?? -1, h = element?.Height ?? -1;
            if (w <= 0 || h <= 0)
            {
                var size = element == null ? new Size(40, 40) : EstimateSize(element, double.PositiveInfinity, double.PositiveInfinity).Request;
                if (w <= 0) w = element != null && element.WidthRequest > 0 ? element.WidthRequest : size.Width;
                if (h <= 0) h = element != null && element.HeightRequest > 0 ? element.HeightRequest : size.Height;
            }
            renderer.View.Layout(0, 0, (int)Math.Round(w * density), (int)Math.Round(h * density));
        }

        /// <summary>
        /// Lays a page out as the platform would before drawing it: every element under it is marked
        /// IsPlatformEnabled (so it measures through EstimateSize) and the page gets the screen's size
        /// in dp (or the size given). Afterwards elements have Bounds, and Draw uses their size.
        /// </summary>
        public static void LayoutPage(Page page, double width = -1, double height = -1)
        {
            var m = global::Android.Content.Res.Resources.System.DisplayMetrics;
            if (width <= 0) width = m.WidthPixels / m.Density;
            if (height <= 0) height = m.HeightPixels / m.Density;
            EnablePlatform(page);
            page.Layout(new Rectangle(0, 0, width, height));
        }

        static void EnablePlatform(Element element)
        {
            if (element is VisualElement v && !v.IsPlatformEnabled) v.IsPlatformEnabled = true;
            foreach (var child in ((IElementController)element).LogicalChildren)
                EnablePlatform(child);
        }

        /// <summary>Rough size of a view in dp: its text at 0.55 em per character plus padding, else 40 dp.</summary>
        public static SizeRequest EstimateSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            double fontSize = (view as IFontElement)?.FontSize ?? 14;
            if (fontSize <= 0) fontSize = 14;
            string text = view switch
            {
                Button b => b.Text,
                Label l => l.FormattedText?.ToString() ?? l.Text,
                Entry e => string.IsNullOrEmpty(e.Text) ? e.Placeholder : e.Text,
                Editor ed => ed.Text,
                Picker p => p.SelectedItem?.ToString() ?? p.Title,
                SearchBar s => s.Text,
                _ => null,
            };
            double w, h;
            if (text == null)
            {
                w = 40; h = 40;
            }
            else
            {
                bool isControl = !(view is Label);
                var lines = text.Split('\n');
                w = lines.Max(l => l.Length) * fontSize * 0.55 + (isControl ? 32 : 0);
                h = lines.Length * fontSize * 1.3 + (isControl ? 24 : 0);
                if (view is Button) h = Math.Max(h, 48);
                if (!double.IsInfinity(widthConstraint) && w > widthConstraint && view is Label)
                {
                    int rows = (int)Math.Ceiling(w / Math.Max(1, widthConstraint));
                    w = widthConstraint;
                    h = rows * fontSize * 1.3;
                }
            }
            return new SizeRequest(new Size(w, h), new Size(Math.Min(w, 40), Math.Min(h, 40)));
        }
    }
}
