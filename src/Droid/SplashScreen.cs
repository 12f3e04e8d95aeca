using System;
using Android.App;
using Android.Support.V7.App;
using Android.OS;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;

namespace TelviRa.Droid
{
    /// <summary>
    /// NoHistory drops this screen from the back stack, so Back from the main screen never returns
    /// here.
    /// </summary>
    [Activity(Theme = "@style/Theme.Splash", MainLauncher = true, NoHistory = true)]
    public class SplashScreen : AppCompatActivity
    {
        public override void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
            base.OnCreate(savedInstanceState, persistentState);
        }

        CancellationTokenSource startup;

        protected override void OnResume()
        {
            base.OnResume();
            // The wait runs off the UI thread so OnResume returns at once; leaving the screen
            // (OnPause) cancels it, and the next resume starts it again.
            startup = new CancellationTokenSource();
            var token = startup.Token;
            Task startupWork = new Task(() => { SimulateStartup(token); });
            startupWork.Start();
        }

        protected override void OnPause()
        {
            base.OnPause();
            startup.Cancel();
        }

        async void SimulateStartup(CancellationToken token)
        {
            // Simulate a delay while other set up Task runs.
            await Task.Delay(3000);
            if (!token.IsCancellationRequested)
                this.StartActivity(new Intent(Application.Context, typeof(MainActivity)));
        }
    }
}
