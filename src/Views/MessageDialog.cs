/*
 * Shows an OK alert over the main page; the task ends on dismissal.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TelviRa.Views
{
    public class MessageDialog { public Task ShowMessage(string title, string message) { return Application.Current.MainPage.DisplayAlert(title, message, "OK"); } }
}
