// Shared fixture: starts the app once per test run as the device does (fresh temp data folder, the main
// loop bound to the test thread, SplashScreen launched through AndroidHost, loop run until MainActivity
// has loaded App). Tests that use the app join [Collection("App")] and take AppFixture in their constructor.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using TelviRa.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

// The app is one process-wide state (Variables, the main loop, the activities): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelviRa.Tests
{
    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture> { }

    public sealed class AppFixture
    {
        public static MainLoop Loop => MainLoop.Current;

        public AppFixture()
        {
            AndroidHost.DataFolder = Directory.CreateTempSubdirectory("telvira-tests-").FullName;
            Launch();
        }

        /// <summary>Launches the MainLauncher activity (SplashScreen) and runs the loop until MainActivity has loaded App (3 s splash).</summary>
        public void Launch()
        {
            Loop.BindToCurrentThread();
            AndroidHost.Launch(AndroidHost.FindMainLauncher(typeof(App).Assembly));
            if (!Loop.RunUntil(() => Activity?.LoadedApplication != null, TimeSpan.FromSeconds(20)))
                throw new TimeoutException("MainActivity did not load App");
        }

        /// <summary>The MainActivity in front (null once it has finished).</summary>
        public MainActivity Activity => AndroidHost.CurrentActivity as MainActivity;
        public App App => (App)Activity?.LoadedApplication;

        /// <summary>What the user sees: the top popup, else the top modal page, else the main page.</summary>
        public Page Page => (Page)PopupNavigation.Instance.PopupStack.LastOrDefault() ?? Activity?.CurrentPage;

        /// <summary>Runs the work the main loop holds (posted actions, due timers, async continuations) on this thread.</summary>
        public void Pump()
        {
            Loop.BindToCurrentThread();
            Loop.RunPending();
        }

        /// <summary>Runs action on the main loop (this thread) and pumps until its task ends; rethrows its failure.</summary>
        public void Run(Func<Task> action, double timeoutSeconds = 10) => Run(async () => { await action(); return true; }, timeoutSeconds);

        public T Run<T>(Func<Task<T>> action, double timeoutSeconds = 10)
        {
            Loop.BindToCurrentThread();
            var task = action();
            if (!Loop.RunUntil(() => task.IsCompleted, TimeSpan.FromSeconds(timeoutSeconds)))
                throw new TimeoutException("The app's task did not end");
            Loop.RunPending();
            return task.GetAwaiter().GetResult();
        }

        /// <summary>Back to the main menu (relaunched if the app has ended): closes popups and modal pages, answers pending dialogs with Cancel.</summary>
        public void Home()
        {
            if (Activity?.LoadedApplication == null) Launch();
            foreach (var d in AndroidHost.PendingDialogs)
            {
                d.Alert?.SetResult(false);
                d.ActionSheet?.SetResult(d.ActionSheet.Cancel);
                d.Prompt?.SetResult(null);
            }
            Run(async () =>
            {
                while (PopupNavigation.Instance.PopupStack.Count > 0) await PopupNavigation.Instance.PopAsync(false);
                while (App.MainPage.Navigation.ModalStack.Count > 0) await App.MainPage.Navigation.PopModalAsync(false);
            });
        }
    }
}
