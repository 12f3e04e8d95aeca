using System;
using TelviRa.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static TelviRa.Model.Enums.enums;

namespace TelviRa
{
    /// <summary>
    /// The root page: opens each job's page modally; each page pops back here. Rotation is free on
    /// the menu and locked to landscape before the set window opens (MainActivity's subscriptions).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Menu : ContentPage
    {
        public Menu()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            MessagingCenter.Send(this, "allowLandScapePortrait");
            Update();
        }

        /// <summary>
        /// Shows the current match and enables the jobs its state allows; a completed match is not
        /// scored or set up again, and a signed-off one is not changed.
        /// </summary>
        void Update()
        {
            var mm = Variables.gm.current_match;
            bool has_match = mm != null && !string.IsNullOrEmpty(mm.match_no);
            lblMatch.Text = has_match ? mm.match_no + " " + mm.home_team.name + " - " + mm.away_team.name : "No match loaded";
            cmdLogon.Text = Variables.signed_in ? "Logged on: " + Variables.email : "Log On";
            cmdMatchSetup.IsEnabled = has_match && !mm.match_signoff_complete;
            cmdSetSetup.IsEnabled = has_match && mm.match_setup_complete && !mm.match_completed;
            cmdScoreSet.IsEnabled = has_match && mm.current_set != null && mm.current_set.setup_state == set_setup_state.Done && !mm.IsLite && !mm.match_completed;
            cmdLiteSets.IsEnabled = has_match && mm.IsLite && !mm.match_completed;
            cmdLiteSet.IsEnabled = has_match && mm.IsLite && mm.match_stared && !mm.match_completed; // after the set set-up's sign-off
            cmdResults.IsEnabled = has_match;
        }

        private void cmdLogon_Clicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new LogonV2());
        }

        private void cmdDownload_Clicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new DownloadManager3());
        }

        private void cmdMatchSetup_Clicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new MatchSetupMenu());
        }

        private void cmdSetSetup_Clicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new SetSetupV2());
        }

        private void cmdScoreSet_Clicked(object sender, EventArgs e)
        {
            MessagingCenter.Send(this, "preventPortrait");
            if (Variables.gm.current_match.current_set.left_side_team == Home_Away.Home)
                Navigation.PushModalAsync(new SetViewHomeTeamLeft());
            else
                Navigation.PushModalAsync(new SetViewHomeTeamRight());
        }

        private void cmdLiteSets_Clicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new SetNumberSelect(Variables.gm.current_match));
        }

        private void cmdLiteSet_Clicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new LiteSet());
        }

        private void cmdResults_Clicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new ResultMenu());
        }

        private void cmdUpload_Clicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new UploadManager());
        }
    }
}
