// Stand-in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity: LoadApplication makes the app
// current and starts it, and plays the platform's part in navigation: Appearing/Disappearing for the
// main page and for modal pushes and pops, and the back button (top page first, then finish).
using System;
using System.Linq;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.Support.V7.App.AppCompatActivity
    {
        bool _paused;

        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        /// <summary>The application passed to LoadApplication.</summary>
        public Application LoadedApplication { get; private set; }

        /// <summary>The page in front: the top of the modal stack, else the main page.</summary>
        public Page CurrentPage => LoadedApplication == null ? null
            : LoadedApplication.NavigationProxy.ModalStack.LastOrDefault() ?? LoadedApplication.MainPage;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>Sets Application.Current, shows MainPage (Appearing) and starts the app (OnStart).</summary>
        protected void LoadApplication(Application application)
        {
            if (application == null) throw new ArgumentNullException(nameof(application));
            if (!Forms.IsInitialized) throw new InvalidOperationException("Call Forms.Init() before LoadApplication()");
            Application.Current = application;
            LoadedApplication = application;
            NavigationTracker.Attach(application);
            application.SendStart();
        }

        protected override void OnPause()
        {
            base.OnPause();
            _paused = true;
            LoadedApplication?.SendSleep();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (_paused)
            {
                _paused = false;
                LoadedApplication?.SendResume();
            }
        }

        /// <summary>The page in front handles back first (a modal page pops itself); unhandled, the activity finishes.</summary>
        public override void OnBackPressed()
        {
            var page = CurrentPage;
            if (page != null && page.SendBackButtonPressed())
                return;
            base.OnBackPressed();
        }
    }

    /// <summary>
    /// Appearing/Disappearing as Android's platform sends them for MainPage and the modal stack; a page
    /// shown is marked IsPlatformEnabled, as a rendered page is.
    /// </summary>
    static class NavigationTracker
    {
        static Application s_app;
        static Page s_shown;

        public static void Attach(Application app)
        {
            if (s_app == app) return;
            if (s_app != null)
            {
                s_app.PropertyChanged -= OnAppPropertyChanged;
                s_app.ModalPushed -= OnModalChanged;
                s_app.ModalPopped -= OnModalChanged;
            }
            s_app = app;
            s_shown = null;
            app.PropertyChanged += OnAppPropertyChanged;
            app.ModalPushed += OnModalChanged;
            app.ModalPopped += OnModalChanged;
            Refresh();
        }

        static void OnAppPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage)) Refresh();
        }

        static void OnModalChanged(object sender, EventArgs e) => Refresh();

        static Page Front() => s_app.NavigationProxy.ModalStack.LastOrDefault() ?? s_app.MainPage;

        // s_shown is the page that last got Appearing. A handler of Disappearing/Appearing may push or
        // pop again; the nested Refresh then shows the new front page and this one stops.
        static void Refresh()
        {
            if (Front() == s_shown) return;
            var old = s_shown;
            s_shown = null;
            old?.SendDisappearing();
            if (s_shown != null) return;
            var front = Front();
            if (front == null) return;
            s_shown = front;
            front.IsPlatformEnabled = true; // as a page with a renderer: queued DisplayAlert calls go out
            front.SendAppearing();
        }
    }
}
