/*
 * Draws VolleyButton on Android as a player or team tile. On each draw pass it replaces the
 * background with a bordered rounded rectangle, lets the base button draw its text, then paints
 * markers over it based on the element's state. For player tiles these are a swapped shirt number,
 * a strike-through line, small text and a captain C. For all tiles they are sanction cards, an
 * injury circle and a played dot. The text gravity is reset from HorizontalTextAlignment at the
 * end of every pass.
 */
using System;
using System.ComponentModel;

using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Util;
using Android.Graphics;
using Rect = Android.Graphics.Rect;
using Android.Graphics.Drawables;
using Android.Views;
using TelviRa.Model.Enums;

[assembly: ExportRenderer(typeof(CustomRenderer.VolleyButton), typeof(CustomRenderer.Android.VolleyButtonRenderer))]
//https://developer.xamarin.com/guides/xamarin-forms/custom-renderer/button/
namespace CustomRenderer.Android
{
    public class VolleyButtonRenderer : ButtonRenderer
    {
        public VolleyButtonRenderer(Context context) : base(context)
        {

        }
        protected override void OnDraw(global::Android.Graphics.Canvas canvas)
        {
            base.OnDraw(canvas);
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
        }

        /// <summary>
        /// Maps the element's horizontal text alignment onto the native control's gravity. It runs
        /// at the end of DrawButton, so the alignment follows the element on every redraw.
        /// </summary>
        public void SetTextAlignment()
        {
            var Button = Element as VolleyButton;
            Control.Gravity = ToHorizontalGravityFlags(Button.HorizontalTextAlignment);
            Button = null;
        }

        /// <summary>
        /// The order matters: the background is set before the base draws the text, and the markers
        /// come last so they sit on top.
        /// </summary>
        protected override void DispatchDraw(global::Android.Graphics.Canvas canvas)
        {
            DrawBackGround(false);
            base.DispatchDraw(canvas);
            DrawButton(canvas, false);
        }
        /// <summary>
        /// Builds a rectangle with the element's fill colour, or light green when Press is true,
        /// plus the element's border and a 5 dp corner radius, and sets it as the control's
        /// background.
        /// </summary>
        private void DrawBackGround(bool Press)
        {
            var Button = Element as VolleyButton;
            GradientDrawable gd = new GradientDrawable();
            gd.SetShape(ShapeType.Rectangle);
            if (Press)
            {
                gd.SetColor(System.Drawing.Color.LightGreen.ToArgb());
            }
            else
            {
                gd.SetColor(Button.BackgroundColor.ToAndroid());
            }
            // Convert.ToInt32 rounds to the nearest integer, with halves going to even: 1.5
            // becomes 2 and 2.5 also becomes 2.
            gd.SetStroke(Convert.ToInt32(Button.BorderWidth), Button.BorderColor.ToAndroid());
            gd.SetCornerRadius(DpToPixels(this.Context, 5));
            Control.SetBackground(gd);
            gd.Dispose();
        }

        private void DrawButton(Canvas canvas, bool Press)
        {
            // The clip bounds are used only to centre text.
            RectF rect = new RectF(canvas.ClipBounds);
            Paint paint = new Paint();

            var Button = Element as VolleyButton;
            // Returns before any marker is drawn if there is no element or it is not a
            // VolleyButton.
            if (Button == null)
            {
                return;
            }
            if (!Button.IsTeamButton)
            {
                // Shows the swapped player's shirt number in the lower right. With Width 100 and
                // Height 60, x is 70 (100 - 100/10*3) and the baseline y is 54. Integer division
                // means a Width of 105 also gives an offset of 30.
                if (Button.player_swapped_with_shirt_no > 0)
                {
                    paint = new Paint()
                    {
                        TextSize = (float)(this.Element.FontSize * this.Resources.DisplayMetrics.Density) / 2,
                        AntiAlias = true,
                        StrokeWidth = 1
                    };
                    paint.SetStyle(Paint.Style.FillAndStroke);
                    paint.Color = Xamarin.Forms.Color.Black.ToAndroid();

                    canvas.DrawText(Button.player_swapped_with_shirt_no.ToString(), this.Width - (this.Width / 10 * 3), this.Height - (this.Height / 10), paint);
                    paint.Dispose();
                }

                // Draws a diagonal from bottom-left to top-right, 3 px in from the edges, across a
                // tile that is disabled, or at position 0 and unable to be swapped.
                if ((Button.Position == 0 && !Button.can_be_swapped) || Button.Disabled)
                {
                    paint = new Paint()
                    {
                        TextSize = (float)(this.Element.FontSize * this.Resources.DisplayMetrics.Density) / 2,
                        AntiAlias = true,
                        StrokeWidth = 3
                    };
                    paint.SetStyle(Paint.Style.FillAndStroke);
                    paint.Color = Xamarin.Forms.Color.Black.ToAndroid();
                    canvas.DrawLine(3, this.Height - 3, this.Width - 3, 3, paint);
                    paint.Dispose();
                }
                // Small text uses a third of the font size and sits 10 px in from the left and
                // bottom edges.
                if (Button.SmallText != "")
                {
                    paint = new Paint()
                    {
                        TextSize = (float)(this.Element.FontSize * this.Resources.DisplayMetrics.Density) / 3,
                        AntiAlias = true,
                        StrokeWidth = 1
                    };
                    paint.SetStyle(Paint.Style.FillAndStroke);
                    paint.Color = Button.TextColor.ToAndroid();
                    canvas.DrawText(Button.SmallText, 10, this.Height-10, paint);
                    paint.Dispose();
                }
                // Draws a quarter-size C at x 20 with its baseline at half the height, to the left
                // of the main text.
                if (Button.IsCaptain)
                {
                    paint = new Paint()
                    {
                        TextSize = (float)(this.Element.FontSize * this.Resources.DisplayMetrics.Density),
                        AntiAlias = true,
                        StrokeWidth = 1 * this.Resources.DisplayMetrics.Density,
                    };
                    paint.SetStyle(Paint.Style.FillAndStroke);
                    paint.Color = Button.TextColor.ToAndroid();

                    var point = CenterText(paint, rect, "C" + this.Element.Text);

                    paint.TextSize = (float)(this.Element.FontSize * this.Resources.DisplayMetrics.Density)/4;
                    canvas.DrawText("C", 20, this.Height / 2f, paint);
                    paint.Dispose();
                }

            }

            // Integer division. With Height 60 each card block is 12 px wide and 10 px tall. CardTop
            // pushes the cards below the border: BorderWidth 1 at density 2 gives 4 px.
            var CardWidth = this.Height / 5;
            var CardHeight = this.Height / 6;
            var CardTop = (float)this.Element.BorderWidth * 2 * this.Resources.DisplayMetrics.Density;

            // One paint is shared by all the card branches; each card is a filled rectangle
            // followed by a white outline of the same rectangle.
            paint = new Paint()
            {
                StrokeWidth = 1 * this.Resources.DisplayMetrics.Density,
            };
            // Every sanction that includes a yellow card draws it in orange in the top-left slot,
            // from x 10 to 10 + CardWidth.
            if (Button.Sanction == enums.enum_player_cards.Yellow || Button.Sanction == enums.enum_player_cards.Red_Yellow_1
                || Button.Sanction == enums.enum_player_cards.Red_Yellow_2 || Button.Sanction == enums.enum_player_cards.Red_Yellow_3)
            {

                paint.Color = global::Android.Graphics.Color.Orange;
                paint.SetStyle(Paint.Style.FillAndStroke);

                canvas.DrawRect(new RectF(10, CardTop, CardWidth + 10, CardHeight + CardTop), paint);

                paint.Color = global::Android.Graphics.Color.White;
                paint.SetStyle(Paint.Style.Stroke);
                canvas.DrawRect(new RectF(10, CardTop, CardWidth + 10, CardHeight + CardTop), paint);
            }

            // The red card goes in the slot below the yellow one, so a plain Red leaves the top
            // slot empty and Red_Yellow_1 stacks red under yellow. With Height 60 and a CardTop of
            // 4, the red card spans y 14 to 24.
            if (Button.Sanction == enums.enum_player_cards.Red || Button.Sanction == enums.enum_player_cards.Red_Yellow_1)
            {
                paint.Color = global::Android.Graphics.Color.Red;
                paint.SetStyle(Paint.Style.FillAndStroke);

                canvas.DrawRect(new RectF(10, CardHeight + CardTop, CardWidth + 10, (CardHeight*2) + CardTop), paint);

                paint.Color = global::Android.Graphics.Color.White;
                paint.SetStyle(Paint.Style.Stroke);
                canvas.DrawRect(new RectF(10, CardHeight + CardTop, CardWidth + 10, (CardHeight * 2) + CardTop), paint);
            }

            // Red_Yellow_2 puts the red card beside the yellow one, from 10 + CardWidth to 10 +
            // 2*CardWidth. Unless SetBan is set, a white diagonal is drawn through each card.
            if (Button.Sanction == enums.enum_player_cards.Red_Yellow_2)
            {
                paint.Color = global::Android.Graphics.Color.Red;
                paint.SetStyle(Paint.Style.FillAndStroke);

                canvas.DrawRect(new RectF(10 + CardWidth, CardTop, (CardWidth *2)+ 10, CardHeight + CardTop), paint);

                paint.Color = global::Android.Graphics.Color.White;
                paint.SetStyle(Paint.Style.Stroke);
                if (!Button.SetBan)
                {
                    canvas.DrawLine(10, CardTop, CardWidth + 10, CardHeight + CardTop, paint);
                }

                paint.Color = global::Android.Graphics.Color.White;
                paint.SetStyle(Paint.Style.Stroke);
                canvas.DrawRect(new RectF(10 + CardWidth, CardTop, (CardWidth * 2)+ 10, CardHeight + CardTop), paint);
                if (!Button.SetBan)
                {
                    canvas.DrawLine(10 + CardWidth, CardTop, (CardWidth * 2) + 10, CardHeight + CardTop, paint);
                }

            }

            // Red_Yellow_3 puts the red card 10 px in from the right edge, while the yellow card
            // stays on the left.
            if (Button.Sanction == enums.enum_player_cards.Red_Yellow_3)
            {
                paint.Color = global::Android.Graphics.Color.Red;
                paint.SetStyle(Paint.Style.FillAndStroke);

                canvas.DrawRect(new RectF(this.Width - (CardWidth + 10), CardTop, this.Width - 10, CardHeight + CardTop), paint);

                paint.Color = global::Android.Graphics.Color.White;
                paint.SetStyle(Paint.Style.Stroke);
                canvas.DrawRect(new RectF(this.Width - (CardWidth + 10), CardTop, this.Width - 10, CardHeight + CardTop), paint);
            }

            if (Button.IsInjured)
            {
                paint.Dispose();
                paint = new Paint()
                {
                    TextSize = (float)(this.Element.FontSize * this.Resources.DisplayMetrics.Density),
                    AntiAlias = true,
                    StrokeWidth = 1 * this.Resources.DisplayMetrics.Density
                };
                paint.SetStyle(Paint.Style.FillAndStroke);
                paint.Color = global::Android.Graphics.Color.Green;

                // The circle is centred CardWidth from the right edge with radius
                // CardWidth/2. Height 60 gives radius 6.
                canvas.DrawCircle(this.Width - CardWidth, this.Height / 2f, CardWidth / 2f, paint);

                paint.Color = global::Android.Graphics.Color.Red;
                var point = CenterText(paint, rect, "+");
                paint.TextSize = (float)(this.Element.FontSize * this.Resources.DisplayMetrics.Density)/2;
                // The plus is drawn at half the font size, 10 px left of the circle centre and 10
                // px below the middle.
                canvas.DrawText("+", this.Width-CardWidth-10, this.Height / 2f + 10, paint);
                paint.Dispose();
            }
            // Marks a player who has played with a yellow dot of radius 10 px, centred 20 px in
            // from the bottom-right corner.
            if (Button.HasPlayed)
            {
                paint.Dispose();
                paint = new Paint()
                {
                    TextSize = (float)(this.Element.FontSize * this.Resources.DisplayMetrics.Density),
                    AntiAlias = true,
                    StrokeWidth = 1 * this.Resources.DisplayMetrics.Density
                };
                paint.SetStyle(Paint.Style.FillAndStroke);
                paint.Color = global::Android.Graphics.Color.Yellow;

                canvas.DrawCircle(this.Width-20, this.Height - 20, 10, paint);
                paint.Dispose();
            }

            Button = null;
            rect.Dispose();
            paint.Dispose();
            SetTextAlignment();
        }

        /// <summary>
        /// Converts dp to pixels; the 5 dp corner radius at density 2 becomes 10 px.
        /// </summary>
        public static float DpToPixels(Context context, float valueInDp)
        {
            DisplayMetrics metrics = context.Resources.DisplayMetrics;
            return TypedValue.ApplyDimension(ComplexUnitType.Dip, valueInDp, metrics);
        }

        private GravityFlags ToHorizontalGravityFlags(Xamarin.Forms.TextAlignment alignment)
        {
            switch (alignment)
            {
                // Values other than Center and End fall back to Left, the same as Start.
                default:
                case Xamarin.Forms.TextAlignment.Start:
                    return GravityFlags.Left;
                case Xamarin.Forms.TextAlignment.Center:
                    return GravityFlags.CenterHorizontal;
                case Xamarin.Forms.TextAlignment.End:
                    return GravityFlags.Right;
            }
        }

        /// <summary>
        /// Truncates the result: 25 px at density 2 gives 12 dp.
        /// </summary>
        public static int PixelsToDp(Context context, float pixelValue)
        {
            return (int)(pixelValue / context.Resources.DisplayMetrics.Density);
        }

        /// <summary>
        /// Returns a baseline point that centres the text on rect: half the measured width left of
        /// centre and half the height below it.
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
