/*
 * Lets a user ask for an account. The constructor binds the page to an AuthInterfaceModel that
 * reads through an APIDataReader. The team picker is filled from that reader the first time the
 * page appears, and picking a team copies its id into the model. OK validates the model and runs
 * Register away from the UI thread, then shows the server's answer in an alert. Cancel closes the
 * modal page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviRa.Model.Api;
using TelviRa.Model.Interface;
using TelviRa.ResX;

namespace TelviRa.Views
{
    /// <summary>
    /// Request an account (opened from the logon page): the AuthInterfaceModel form with the team
    /// list of the v1 API; OK checks Validatea, then sends Register and shows the server's answer.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestAccount : TitleMenuOKCancelContentPage
    {
        private AuthInterfaceModel auth = new AuthInterfaceModel();

        public RequestAccount()
        {
            InitializeComponent();
            this.TitleImg = "register_banner.png";
            OK_Command = new AsyncDelegateCommand(OK_Command_Click_Async);
            Cancel_Command = new Command(() => Cancel_Command_Click());
            auth.data_reader = new APIDataReader();
            BindingContext = auth;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // OnAppearing runs each time the page comes back into view, so the null check keeps
            // the teams from being fetched more than once.
            if (auth.team_List == null)
            {
                auth.team_List = await auth.data_reader.Get_TeamsAsync();
                cboTeam.ItemsSource = auth.team_List;
            }
        }

        private void cboTeam_SelectedIndexChanged(object sender, EventArgs e)
        {
            APITeamModel team = cboTeam.SelectedItem as APITeamModel;
            // Without a selection, team_id falls back to 0.
            auth.team_id = team == null ? 0 : team.id;
        }

        private void Cancel_Command_Click()
        {
            if (Button_Press_Delay())
            {
                Navigation.PopModalAsync();
            }
        }

        private async Task OK_Command_Click_Async()
        {
            // The && short-circuits, so Validatea runs only when Button_Press_Delay has returned
            // true.
            if (Button_Press_Delay() && auth.Validatea())
            {
                Activity_Visible = true;
                OK_Enabled = false;
                // Task.Run moves Register off the UI thread, so the activity indicator can show
                // and the disabled OK button cannot be pressed again until the call returns.
                string answer = await Task.Run(() => auth.Register());
                Activity_Visible = false;
                OK_Enabled = true;
                TranslateExtension tran = new TranslateExtension();
                // A null or empty answer shows the MSG_FAILED text, and any other answer is shown
                // as it came from the server.
                await DisplayAlert(tran.ProvideValue("MSG_ALERT"), string.IsNullOrEmpty(answer) ? tran.ProvideValue("MSG_FAILED") : answer, tran.ProvideValue("MSG_OK"));
            }
        }
    }
}
