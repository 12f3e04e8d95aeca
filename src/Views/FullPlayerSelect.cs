/*
 * Builds a confirm popup in code: a label made of the prefix and the current value, with Cancel
 * and OK buttons styled from the app's resources. Both buttons go through Close, which pops the
 * top popup before completing PopupResult, so an awaiting caller resumes after the popup is gone.
 * The public constructor uses the "Player: " prefix; the protected one lets a subclass pass its
 * own.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace TelviRa.Views
{
    /// <summary>
    /// Popup confirming the player (or, as FullOfficialSelect, the official) of a FullTeamSelect
    /// button: PopupResult gives the current choice on OK, null on Cancel; the popup closes itself.
    /// </summary>
    public class FullPlayerSelect : PopupPage
    {
        private TaskCompletionSource<object> result = new TaskCompletionSource<object>();
        public Task<object> PopupResult { get { return result.Task; } }

        public FullPlayerSelect(string current) : this("Player: ", current)
        {
        }

        protected FullPlayerSelect(string label, string current)
        {
            var ok = new CustomRenderer.FlatButton { Text = "OK", Style = (Style)Application.Current.Resources["OKButtonStyle"] };
            var cancel = new CustomRenderer.FlatButton { Text = "Cancel", Style = (Style)Application.Current.Resources["CancelButtonStyle"] };
            // OK returns the value that was shown when the popup was built; the popup offers no
            // other choice.
            ok.Clicked += (s, e) => Close(current);
            cancel.Clicked += (s, e) => Close(null);
            Content = new Frame
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Content = new StackLayout
                {
                    Children = {
                        new Label { Text = label + current, FontSize = 18 },
                        new StackLayout { Orientation = StackOrientation.Horizontal, Children = { cancel, ok } }
                    }
                }
            };
        }

        private async void Close(string value)
        {
            await PopupNavigation.Instance.PopAsync();
            // TrySetResult keeps only the first value; a later Close leaves PopupResult unchanged
            // instead of throwing.
            result.TrySetResult(value);
        }
    }
}
