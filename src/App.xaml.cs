/*
 * Builds the application object: it copies the app version from the Android activity into a shared
 * variable, applies the device culture to the resources on iOS and Android, and shows the Menu
 * page. When the app starts, it also starts App Center analytics and crash reporting.
 */
using TelviRa.Views;
using Xamarin.Forms;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using TelviRa.Model.Enums;
using TelviRa.ResX;

namespace TelviRa
{
	public partial class App : Xamarin.Forms.Application
	{
        public App ()
		{
			InitializeComponent();
            // The activity's numeric value is cast straight to the enum, so a number with no
            // matching member is kept as it is.
            Variables.MAIN_APP_VERSION = (enums.enum_app_version)Droid.MainActivity.app_version;

            if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android)
            {
                // set up the proper lingo
                var culture = DependencyService.Get<ResX.ILocalize>().GetCurrentCultureInfo();
                // The culture is set before MainPage is created, so the Menu page is built with
                // that culture already in place.
                AppResources.Culture = culture;
                DependencyService.Get<ILocalize>().SetLocale(culture);
            }

            MainPage = new Menu();
        }

        /// <summary>
        /// This runs after the constructor, so crash reporting is not active while the constructor
        /// runs.
        /// </summary>
        protected override void OnStart()
		{
			// Handle when your app starts
			AppCenter.Start("android=YOUR_APP_CENTER_SECRET;",
						   typeof(Analytics), typeof(Crashes));
        }

        protected override void OnSleep()
		{
			// Handle when your app sleeps
		}

		protected override void OnResume()
		{
			// Handle when your app resumes
		}
	}
}
