// Issue 2: the app starts as Android starts it (SplashScreen -> MainActivity -> App) on its main menu.
using TelviRa.Droid;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace TelviRa.Tests
{
    [Collection("App")]
    public class StartTests
    {
        readonly AppFixture fx;
        public StartTests(AppFixture fx) { this.fx = fx; }

        [Fact]
        public void StartsOnMenuAndBackOnMenuEndsTheActivity()
        {
            fx.Home();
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
    }
}
