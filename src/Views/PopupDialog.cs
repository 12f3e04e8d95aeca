using System.Threading.Tasks;
using Xamarin.Forms;

namespace TelviRa.Views
{
    /// <summary>
    /// A popup that shows a view (a dialog such as TimeOutDialog or StartMatchDialog) and gives
    /// the caller a task that completes when the view's handler sets the result.
    /// </summary>
    public class PopupDialog<T> : Rg.Plugins.Popup.Pages.PopupPage
    {
        public TaskCompletionSource<T> PageClosedTaskCompletionSource = new TaskCompletionSource<T>();
        public Task<T> PageClosedTask { get { return PageClosedTaskCompletionSource.Task; } }

        public PopupDialog(View content)
        {
            Content = content;
        }
    }
}
