// The app starts as Android starts it (SplashScreen -> MainActivity -> App) on its main
// menu; the Android side: registered renderers draw their controls, the back button, the orientation.
using System.Linq;
using Android.Content.PM;
using CustomRenderer;
using CustomRenderer.Android;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TelviRa.Droid;
using TelviRa.Views.Alerts;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static TelviRa.Model.Enums.enums;

namespace TelviRa.Tests
{
    [Collection("App")]
    public class DroidTests
    {
        readonly AppFixture fx;
        public DroidTests(AppFixture fx) { this.fx = fx; fx.Home(); }

        static string Drawn(VisualElement e) => string.Join("\n", Platform.Draw(e));

        [Fact]
        public void StartsOnMenuAndBackOnMenuEndsTheActivity()
        {
            Assert.IsType<MainActivity>(AndroidHost.CurrentActivity);
            Assert.IsType<Menu>(fx.App.MainPage);
            Assert.Same(fx.App.MainPage, fx.Page);

            var activity = fx.Activity;
            activity.OnBackPressed();
            fx.Pump();
            Assert.True(activity.IsFinishing);
            Assert.Empty(AndroidHost.Activities);

            fx.Launch(); // the user starts the app again, for the other tests
            Assert.IsType<Menu>(fx.Page);
        }

        [Fact]
        public void RegisteredRenderersDrawTheirControls()
        {
            // Menu's FlatButtons: SteelBlue rectangle; a checked one gets the tick (rebuilt on the property change).
            var logon = ((Menu)fx.Page).FindByName<FlatButton>("cmdLogon");
            Assert.IsType<FlatButtonRenderer>(Platform.GetOrCreateRenderer(logon));
            Assert.Contains("background gradient Rectangle fill=#FF4682B4 stroke=2", Drawn(logon));
            logon.Checked = true;
            Assert.Contains("bitmap 'ic_white_tick' 48x48 gravity=Left inset=10,10,10,10", Drawn(logon));
            logon.Checked = false;

            var player = new VolleyButton { Text = "7", FontSize = 20, BorderWidth = 1, IsCaptain = true, Sanction = enum_player_cards.Red_Yellow_1 };
            string markers = Drawn(player);
            Assert.IsType<VolleyButtonRenderer>(Platform.GetRenderer(player));
            Assert.Contains("text 'C' at (20,", markers);
            Assert.Contains("[FillAndStroke #FFFFA500", markers); // yellow card
            Assert.Contains("[FillAndStroke #FFFF0000", markers); // red card under it

            Assert.Contains("EditText background gradient Rectangle fill=#FFFFFFFF stroke=2 #FF000000 radius=8",
                Drawn(new FlatEntry { BackgroundColor = Color.White, BorderColor = Color.Black, BorderWidth = 2, BorderRadius = 4 }));
            string picker = Drawn(new FlatPicker { WhiteIcon = false });
            Assert.Contains("padding=60,15,15,15", picker);
            Assert.Contains("bitmap 'ic_arrow_drop_down_grey'", picker);
            Assert.Contains("FlatFrameRenderer background gradient Rectangle", Drawn(new FlatFrame { BorderWidth = 1 }));
            Assert.Contains("text 'sub' at", Drawn(new FlatLabel { Text = "L", SubLabel = "sub", SubLabelStrike = true }));
            Assert.Contains("LeftRight [#FF99DAFF, #FF008080]", Drawn(new GradientContentPage()));
        }

        [Fact]
        public void BackWithPopupsOpenClosesOnlyTheTopOne()
        {
            var first = new PopupPage();
            var second = new PopupPage();
            fx.Run(async () => { await PopupNavigation.Instance.PushAsync(first); await PopupNavigation.Instance.PushAsync(second); });

            fx.Activity.OnBackPressed();
            fx.Pump();
            Assert.Equal(new[] { first }, PopupNavigation.Instance.PopupStack);
            fx.Activity.OnBackPressed();
            fx.Pump();
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            Assert.False(fx.Activity.IsFinishing);
            Assert.IsType<Menu>(fx.Page);
        }

        [Fact]
        public void DialogMessageLocksLandscapeUntilItCloses()
        {
            var dialog = new DialogMessage("Title", "Message");
            fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(dialog));
            Assert.Equal(ScreenOrientation.Landscape, fx.Activity.RequestedOrientation);

            fx.Activity.OnBackPressed(); // the dialog swallows back
            Assert.Same(dialog, fx.Page);

            fx.Run(() => fx.App.MainPage.Navigation.PopModalAsync());
            Assert.Equal(ScreenOrientation.Unspecified, fx.Activity.RequestedOrientation);
        }

        [Fact]
        public void SetPageStaysLandscapeAfterItsDialogsAndAReportFreesRotation()
        {
            Variables.gm.current_match = new Model.MatchModel();
            Variables.gm.current_match.current_set.game_started = true;
            fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(new Views.SetViewHomeTeamLeft()));
            fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(new DialogMessage("Timeout", "Home Team Timeout Not Allowed", true)));
            fx.Run(() => fx.App.MainPage.Navigation.PopModalAsync());
            Assert.Equal(ScreenOrientation.Landscape, fx.Activity.RequestedOrientation);
            fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(new Views.FullResults()));
            Assert.Equal(ScreenOrientation.Unspecified, fx.Activity.RequestedOrientation);
        }
    }
}
