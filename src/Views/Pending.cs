// Pages whose code is not in the build yet: each entry goes when its issue brings the page in.
using System;
using System.Threading.Tasks;
using TelviRa.Model;
using TelviRa.Validation;
using Xamarin.Forms;
using static TelviRa.Model.Enums.enums;

namespace TelviRa.Views
{
    public partial class LiteSet : ContentPage { public LiteSet() { } }
    public partial class FullResults : ContentPage { public FullResults() { } }
    public partial class Sanctions : ContentPage { public Sanctions() { } }
    public partial class SignOffPad : ContentPage
    {
        public PlayerModel Player_Result; public OfficialModel Official_Result;
        public SignOffPad(PlayerModel p) { } public SignOffPad(OfficialModel o) { }
    }
    public partial class FullPlayerSelect : Rg.Plugins.Popup.Pages.PopupPage { public Task<object> PopupResult; public FullPlayerSelect(string current) { } }
    public partial class FullOfficialSelect : Rg.Plugins.Popup.Pages.PopupPage { public Task<object> PopupResult; public FullOfficialSelect(string current) { } }
    public class MessageDialog { public Task ShowMessage(string title, string message) { return Application.Current.MainPage.DisplayAlert(title, message, "OK"); } }
}

namespace TelviRa.Views.Reports
{
    public partial class SetModelResults : ContentPage { public SetModelResults(int set) { } }
    public partial class SetModel5thResults : ContentPage { public SetModel5thResults(int set) { } }
}

namespace TelviRa.Views.Alerts
{
}
