using System;
using Android.App;
using Android.Support.V7.App;
using Android.OS;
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

        protected override void OnResume()
        {
            base.OnResume();
            // The wait runs off the UI thread so OnResume returns at once.
            Task startupWork = new Task(() => { SimulateStartup(); });
            startupWork.Start();
        }
        async void SimulateStartup()
        {
            // Simulate a delay while other set up Task runs.
            await Task.Delay(3000);
            this.StartActivity(new Intent(Application.Context, typeof(MainActivity)));
        }
    }
}
