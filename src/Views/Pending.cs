// Pages whose code is not in the build yet: each entry goes when its issue brings the page in.
using System;
using System.Threading.Tasks;
using TelviRa.Model;
using TelviRa.Validation;
using Xamarin.Forms;
using static TelviRa.Model.Enums.enums;

namespace TelviRa.Views
{
    public partial class SetViewHomeTeamLeft : ContentPage { public SetViewHomeTeamLeft() { } }
    public partial class SetViewHomeTeamRight : ContentPage { public SetViewHomeTeamRight() { } }
    public partial class Sanctions : ContentPage { public Sanctions() { } }
    public class PopupDialog<T> : Rg.Plugins.Popup.Pages.PopupPage
    {
        public TaskCompletionSource<T> PageClosedTaskCompletionSource = new TaskCompletionSource<T>();
        public Task<T> PageClosedTask { get { return PageClosedTaskCompletionSource.Task; } }
        public PopupDialog(View content) { Content = content; }
    }
}

namespace TelviRa.Views.Reports
{
}

namespace TelviRa.Views.Alerts
{
    public partial class CommentsList : ContentPage { public bool comment_updated; public CommentsList(bool a, bool b) { } }
}
