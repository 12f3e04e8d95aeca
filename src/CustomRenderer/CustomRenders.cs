/*
 * Declares a Xamarin.Forms button, a page type and two Android renderers for a volleyball scoring
 * UI. Assigning a PlayerModel to VolleyButton.Player copies its shirt number, captain, libero,
 * sanction and injury data into bindable properties. It then picks colors by side and libero
 * status, marks the server with a thick border and, when AutoDisable is on, works out IsEnabled.
 * The assembly attributes register FlatFrameRenderer and FlatLabelRenderer for FlatFrame and
 * FlatLabel. The frame renderer replaces the native background with a rounded GradientDrawable.
 * The label renderer paints a gray SubLabel in the top-right corner after normal drawing.
 */
using Android.Content;
using Android.Graphics;
using Rect = Android.Graphics.Rect;
using Android.Graphics.Drawables;
using Android.Util;
using CustomRenderer;
using CustomRenderer.Android;
using PCLCrypto;
using System;
using TelviRa.Model.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static Android.Graphics.Paint;
using Color = Xamarin.Forms.Color;

[assembly: ExportRenderer(typeof(CustomRenderer.FlatFrame), typeof(CustomRenderer.Android.FlatFrameRenderer))]
[assembly: ExportRenderer(typeof(CustomRenderer.FlatLabel), typeof(CustomRenderer.Android.FlatLabelRenderer))]

namespace CustomRenderer
{
    /// <summary>
    /// Every state is held in a BindableProperty so it can be bound from XAML. Several setters also
    /// raise PropertyChanged for "Text" so that anything watching Text is told when the displayed
    /// state changes, even if the text itself is unchanged.
    /// </summary>
    class VolleyButton : Button
    {
        /// <summary>
        /// Defaults to Center when a button never sets it.
        /// </summary>
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create("HorizontalTextAlignment", typeof(TextAlignment), typeof(VolleyButton), TextAlignment.Center);
        public TextAlignment HorizontalTextAlignment
        {
            get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
            set => SetValue(HorizontalTextAlignmentProperty, value);
        }

        public static readonly BindableProperty PlayerProperty = BindableProperty.Create("Player", typeof(TelviRa.Model.PlayerModel), typeof(VolleyButton), null);
        public TelviRa.Model.PlayerModel Player
        {
            get => (TelviRa.Model.PlayerModel)GetValue(PlayerProperty);
            // Most of the button's visible state is derived here, so the order of the steps below
            // matters: each later IsEnabled assignment can replace an earlier one.
            set
            {
                // A null player skips all derivation. The null is still stored, which clears
                // Player but leaves the previous text, colors and flags on the button.
                if (value != null)
                {
                    // Reassigning the same, non-dirty player returns before MakeMeClean and
                    // SetValue run, so no recomputation or change notification happens.
                    if (value == Player && value.IsDirty == false)
                        return;

                    Text = value.shirt_number.ToString();
                    HasPlayed = value.liberal_played;
                    // field_captain takes priority; the ordinary captain flag is used only when
                    // the player is not field captain.
                    if (value.field_captain)
                        IsCaptain = value.field_captain;
                    else
                        IsCaptain = value.captain;
                    can_be_swapped = value.can_be_swapped;
                    Position = value.position;
                    // First libero players count as disabled when injured or banned for the set;
                    // all others only when released.
                    if (value.First_Libero ) 
                        Disabled = value.injured ||  value.set_ban;
                    else
                        Disabled = value.released;

                    // Reads global match state, so gm.current_match must be set and current_set_id
                    // must be a valid index into the player's per-set swap array before a player
                    // is assigned.
                    var current_match = TelviRa.Variables.gm.current_match;
                    player_swapped_with_shirt_no = value.player_swapped_with_shirt_no[current_match.current_set_id];

                    IsInjured = value.injured;
                    IsDisqualify = value.match_ban;
                    // Copies the button's Serving flag into the model, the opposite direction to
                    // the other assignments.
                    value.serving = Serving;


                    // Liberos get a filled red (home) or blue (away) button with white text and
                    // border. Other players get a white button whose border and text use the
                    // side's color.
                    if (value.liberals == true)
                    {
                        if (value.side == TelviRa.Model.Enums.enums.Home_Away.Home)
                            BackgroundColor = Color.Red;
                        else
                            BackgroundColor = Color.Blue;
                        BorderColor = Color.White;

                        TextColor = Color.White;
                    }
                    else if (value.side == TelviRa.Model.Enums.enums.Home_Away.Home)
                    {
                        BackgroundColor = Color.White;
                        BorderColor = Color.Red;
                        TextColor = Color.Red;
                    }
                    else
                    {
                        BackgroundColor = Color.White;
                        BorderColor = Color.Blue;
                        TextColor = Color.Blue;
                    }

                    // Runs after the color choice so the serving highlight replaces the side's
                    // border color; non-servers are reset to width 1.
                    if (Serving == true)
                    {
                        BorderColor = Color.YellowGreen;
                        BorderWidth = 4;
                    }
                    else
                        BorderWidth = 1;

                    // With a sanction and AutoDisable, a set ban disables the button. For a libero
                    // without the injured or banned first-libero flags, this block leaves
                    // IsEnabled unchanged.
                    if (value.player_sanction != null)
                    {
                        Sanction = value.player_sanction.card;
                        SetBan = value.player_sanction.set_ban;
                        if (AutoDisable == true)
                        {
                            if (!value.injured_First_Libero && !value.banned_First_Libero)
                            {
                                if (!value.liberals)
                                    IsEnabled = !SetBan;
                            }
                            else
                                IsEnabled = !SetBan;
                        }
                    }
                    else
                    {
                        // No sanction object means no card, and with AutoDisable the button is
                        // re-enabled.
                        Sanction = enums.enum_player_cards.None;
                        if (AutoDisable == true)
                        {
                            IsEnabled = true;
                        }
                    }

                    // This assignment replaces whatever the sanction block set. A libero not
                    // marked banned_First_Libero is always enabled; any other player is enabled
                    // exactly when not injured.
                    if (AutoDisable == true)
                        if (value.liberals == true && !value.banned_First_Libero)
                        {
                            IsEnabled = true;
                        }
                        else
                        {
                            IsEnabled = !IsInjured;
                        }
                    
                    // Applied only if still enabled, so an injured player stays disabled. Net
                    // effect: a non-banned libero ends enabled; anyone else ends enabled only if
                    // neither injured nor disqualified.
                    if (AutoDisable == true) if (IsEnabled == true)
                    {
                        if (value.liberals == true && !value.banned_First_Libero)
                        {
                            IsEnabled = true;
                        }
                        else
                        {
                            IsEnabled = !IsDisqualify;
                        }
                    }

                }
                // Clearing the dirty flag is what lets the early return above skip the next
                // identical assignment.
                value?.MakeMeClean();
                SetValue(PlayerProperty, value);
                OnPropertyChanged("Text");
            }
        }

        public static readonly BindableProperty OfficialProperty = BindableProperty.Create("Official", typeof(TelviRa.Model.OfficialModel), typeof(VolleyButton), null);
        public TelviRa.Model.OfficialModel Official
        {
            get => (TelviRa.Model.OfficialModel)GetValue(OfficialProperty);
            // An official gets the role as text, is never captain or swappable, and takes only the
            // card from its sanction. Colors, borders and IsEnabled keep their previous values.
            set
            {
                if (value != null)
                {
                    Text = value.role.ToString();
                    IsCaptain = false;
                    can_be_swapped = false;
                    if (value.official_sanction != null)
                    {
                        Sanction = value.official_sanction.card;
                    }
                    else
                    {
                        Sanction = enums.enum_player_cards.None;
                    }
                }
                SetValue(OfficialProperty, value);
                OnPropertyChanged("Text");
            }
        }

        public static readonly BindableProperty DisabledProperty = BindableProperty.Create("Disabled", typeof(bool), typeof(VolleyButton), false);
        public bool Disabled
        {
            get => (bool)GetValue(DisabledProperty);
            // Raises a Text change so observers redraw when the disabled state flips.
            set
            {
                SetValue(DisabledProperty, value);
                OnPropertyChanged("Text");
            }
        }

        public static readonly BindableProperty ServingProperty = BindableProperty.Create("Serving", typeof(bool), typeof(VolleyButton), false);
        public bool Serving
        {
            get => (bool)GetValue(ServingProperty);
            // Only stores the flag; the border highlight is applied the next time Player is set.
            set
            {
                SetValue(ServingProperty, value);
                OnPropertyChanged("Text");
            }
        }

        /// <summary>
        /// Font size follows the allotted height. A 60-unit tall player button gets font size 30; a
        /// team button of the same height gets 15.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (!IsTeamButton)
                FontSize = height / 2;
            else
                FontSize = height / 4;
        }

        public static readonly BindableProperty HasPlayedProperty = BindableProperty.Create("HasPlayed", typeof(bool), typeof(VolleyButton), false);
        public bool HasPlayed
        {
            get => (bool)GetValue(HasPlayedProperty);
            set
            {
                SetValue(HasPlayedProperty, value);
            }
        }

        public static readonly BindableProperty IsInjuredProperty = BindableProperty.Create("IsInjured", typeof(bool), typeof(VolleyButton), false);
        public bool IsInjured
        {
            get => (bool)GetValue(IsInjuredProperty);
            set
            {
                SetValue(IsInjuredProperty, value);
            }
        }

        public static readonly BindableProperty IsDisqualifyProperty = BindableProperty.Create("IsDisqualify", typeof(bool), typeof(VolleyButton), false);
        public bool IsDisqualify
        {
            get => (bool)GetValue(IsDisqualifyProperty);
            set
            {
                SetValue(IsDisqualifyProperty, value);
            }
        }

        /// <summary>
        /// -1 is the value when no player has been assigned.
        /// </summary>
        public static readonly BindableProperty PositionProperty = BindableProperty.Create("Position", typeof(int), typeof(VolleyButton), -1);
        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set
            {
                SetValue(PositionProperty, value);
            }
        }

        public static readonly BindableProperty IsTeamButtonProperty = BindableProperty.Create("IsTeamButton", typeof(bool), typeof(VolleyButton), false);
        public bool IsTeamButton
        {
            get => (bool)GetValue(IsTeamButtonProperty);
            set
            {
                SetValue(IsTeamButtonProperty, value);
            }
        }

        /// <summary>
        /// Read only inside the Player setter, so it must be set before Player is assigned for the
        /// enable logic to take effect.
        /// </summary>
        public static readonly BindableProperty AutoDisableProperty = BindableProperty.Create("AutoDisable", typeof(bool), typeof(VolleyButton), false);
        public bool AutoDisable
        {
            get => (bool)GetValue(AutoDisableProperty);
            set
            {
                SetValue(AutoDisableProperty, value);
            }
        }

        public static readonly BindableProperty SetBanProperty = BindableProperty.Create("SetBan", typeof(bool), typeof(VolleyButton), false);
        public bool SetBan
        {
            get => (bool)GetValue(SetBanProperty);
            set
            {
                SetValue(SetBanProperty, value);
            }
        }
        
        /// <summary>
        /// Defaults to "V" until set.
        /// </summary>
        public static readonly BindableProperty SmallTextProperty = BindableProperty.Create("SmallText", typeof(string), typeof(VolleyButton), "V");
        public string SmallText
        {
            get => (string)GetValue(SmallTextProperty);
            set
            {
                SetValue(SmallTextProperty, value);
            }
        }

        public static readonly BindableProperty can_be_swappedProperty = BindableProperty.Create("can_be_swapped", typeof(bool), typeof(VolleyButton), false);
        public bool can_be_swapped
        {
            get => (bool)GetValue(can_be_swappedProperty);
            set
            {
                SetValue(can_be_swappedProperty, value);
            }
        }

        /// <summary>
        /// Filled from the player's per-set swap array for the current set; 0 by default.
        /// </summary>
        public static readonly BindableProperty player_swapped_with_shirt_noProperty = BindableProperty.Create("player_swapped_with_shirt_no", typeof(int), typeof(VolleyButton), 0);
        public int player_swapped_with_shirt_no
        {
            get => (int)GetValue(player_swapped_with_shirt_noProperty);
            set
            {
                SetValue(player_swapped_with_shirt_noProperty, value);
            }
        }

        public static readonly BindableProperty IsCaptainProperty = BindableProperty.Create("IsCaptain", typeof(bool), typeof(VolleyButton), false);
        public bool IsCaptain
        {
            get => (bool)GetValue(IsCaptainProperty);
            set
            {
                SetValue(IsCaptainProperty, value);
                OnPropertyChanged("Text");
            }
        }

        public static readonly BindableProperty SanctionProperty = BindableProperty.Create("Sanction", typeof(TelviRa.Model.Enums.enums.enum_player_cards), typeof(VolleyButton), TelviRa.Model.Enums.enums.enum_player_cards.None);
        public TelviRa.Model.Enums.enums.enum_player_cards Sanction
        {
            get => (TelviRa.Model.Enums.enums.enum_player_cards)GetValue(SanctionProperty);
            set
            {
                SetValue(SanctionProperty, value);
                OnPropertyChanged("Text");
            }
        }

    }

    /// <summary>
    /// Exposes start and end colors as bindable properties with RGB defaults.
    /// </summary>
    public class GradientContentPage : ContentPage
    {
        public static readonly BindableProperty StartColorProperty = BindableProperty.Create("StartColor", typeof(Color), typeof(VolleyButton), Color.FromRgb(0x99, 0xDA, 0xFF));
        public Color StartColor
        {
            get => (Color)GetValue(StartColorProperty);
            set => SetValue(StartColorProperty, value);
        }

        public static readonly BindableProperty EndColorProperty = BindableProperty.Create("EndColor", typeof(Color), typeof(VolleyButton), Color.FromRgb(0x00, 0x80, 0x80));
        public Color EndColor
        {
            get => (Color)GetValue(EndColorProperty);
            set => SetValue(EndColorProperty, value);
        }
    }
}

namespace CustomRenderer.Android
{
    /// <summary>
    /// Frame renderer that swaps the platform frame background for a flat drawable built from the
    /// FlatFrame's colors, border and radius.
    /// </summary>
    class FlatFrameRenderer : FrameRenderer
    {
        public FlatFrameRenderer(Context context) : base(context)
        {

        }

        /// <summary>
        /// Element is null when the renderer is detached, so nothing is built then. The stroke
        /// width is passed as is, while the corner radius is converted from dp to pixels first. The
        /// padding values are raw pixels, and SetBackground replaces the default frame background
        /// entirely.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);

            FlatFrame flatFrame = (FlatFrame)this.Element;
            if (flatFrame == null)
            {
                return;
            }

            GradientDrawable gd = new GradientDrawable();
            gd.SetShape(ShapeType.Rectangle);
            gd.SetColor(flatFrame.BackgroundColor.ToAndroid());
            gd.SetStroke(flatFrame.BorderWidth, flatFrame.BorderColor.ToAndroid());
            gd.SetCornerRadius(DpToPixels(this.Context, flatFrame.BorderRadius));

            this.SetPadding(20, 10, 20, 10);

            this.SetBackground(gd);
        }

        /// <summary>
        /// Converts density-independent pixels using the device metrics. At density 2.0, 10 dp
        /// gives 20 px.
        /// </summary>
        public static float DpToPixels(Context context, float valueInDp)
        {
            DisplayMetrics metrics = context.Resources.DisplayMetrics;
            return TypedValue.ApplyDimension(ComplexUnitType.Dip, valueInDp, metrics);
        }

        /// <summary>
        /// Divides by density and truncates toward zero. 25 px at density 2.0 gives 12 dp.
        /// </summary>
        public static int PixelsToDp(Context context, float pixelValue)
        {
            return (int)(pixelValue / context.Resources.DisplayMetrics.Density);
        }

        /// <summary>
        /// Returns the baseline start for drawing text centered in rect. DrawText takes a baseline
        /// y, so half the text height is added. For a rect centered at (100, 50) with 40×10 text
        /// bounds, the result is (80, 55).
        /// </summary>
        private static PointF CenterText(Paint paint, RectF rect, string text)
        {
            Rect bounds = new Rect();
            paint.GetTextBounds(text, 0, text.Length, bounds);
            return new PointF(rect.CenterX() - (bounds.Width() / 2), rect.CenterY() + (bounds.Height() / 2));
        }

    }

    public class FlatLabelRenderer : LabelRenderer
    {
        public FlatLabelRenderer(Context context) : base(context)
        {}

        /// <summary>
        /// Runs after the base label draws itself, so the sub-label is painted on top of the normal
        /// text.
        /// </summary>
        protected override void DispatchDraw (Canvas canvas) 
        {
            base.DispatchDraw (canvas);

            FlatLabel flatLabel = (FlatLabel)this.Element;
            if (flatLabel == null)
            {
                return;
            }
            Paint paint = new Paint();
            if (flatLabel.SubLabel != "")
            {
                // The sub-label is half the label's font size, converted to pixels. A FontSize of
                // 20 at density 3 gives a 30 px text size.
                paint = new Paint()
                {
                    TextSize = (float)(Element.FontSize * Resources.DisplayMetrics.Density) / 2,
                    AntiAlias = true,
                    StrokeWidth = 1,
                    StrikeThruText = flatLabel.SubLabelStrike
                };
                paint.SetStyle(Paint.Style.FillAndStroke);
                paint.Color = Xamarin.Forms.Color.Gray.ToAndroid();

                Rect bounds = new Rect();
                paint.GetTextBounds (flatLabel.SubLabel, 0, flatLabel.SubLabel.Length, bounds);

                // Right-aligns the sub-label 5 px from the right edge. The bounds height is used
                // as the baseline, placing it in the top corner. With width 200 and text 30 px
                // wide, drawing starts at x = 165.
                var xcoord = this.Width - bounds.Width();
                canvas.DrawText (flatLabel.SubLabel, xcoord - 5, (float)bounds.Height(),
                    paint);
                // The Paint and Rect are native-backed and created on every draw, so they are
                // disposed right after use.
                paint.Dispose();
                bounds.Dispose();
            }
        }

        /// <summary>
        /// Same dp-to-pixel conversion as in FlatFrameRenderer, applied with this renderer's
        /// context.
        /// </summary>
        public static float DpToPixels(Context context, float valueInDp)
        {
            DisplayMetrics metrics = context.Resources.DisplayMetrics;
            return TypedValue.ApplyDimension(ComplexUnitType.Dip, valueInDp, metrics);
        }

        /// <summary>
        /// Same truncating pixel-to-dp conversion as in FlatFrameRenderer.
        /// </summary>
        public static int PixelsToDp(Context context, float pixelValue)
        {
            return (int)(pixelValue / context.Resources.DisplayMetrics.Density);
        }
        /// <summary>
        /// Same baseline-centering calculation as FlatFrameRenderer.CenterText.
        /// </summary>
        private static PointF CenterText(Paint paint, RectF rect, string text)
        {
            Rect bounds = new Rect();
            paint.GetTextBounds(text, 0, text.Length, bounds);
            return new PointF(rect.CenterX() - (bounds.Width() / 2), rect.CenterY() + (bounds.Height() / 2));
        }
    }
};
