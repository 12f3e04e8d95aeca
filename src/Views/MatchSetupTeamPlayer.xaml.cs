using System;
using System.Linq;
using Rg.Plugins.Popup.Services;
using TelviRa.Model;
using TelviRa.Model.Enums;
using TelviRa.Model.Interface;
using TelviRa.Validation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviRa.Views
{
    /// <summary>
    /// Selects one team's players for the match: availability, captain, libero and shirt number
    /// per player, select all / none, add or edit a player through AddPlayer. Leaving it (Done or
    /// back) runs TeamModel.Validate_Players and sets the team's setup flag, as
    /// MatchSetupOfficialsV2 does for the staff.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MatchSetupTeamPlayer : TitleMenuOKCancelContentPageNoScroll
    {
        private ResX.TranslateExtension trans = new ResX.TranslateExtension();
        MatchSetupInterfaceModel ms = new MatchSetupInterfaceModel(Variables.gm.current_match);

        private enums.Home_Away home_away = enums.Home_Away.Home;
        private bool BackButtonPressed;

        /// <summary>
        /// Home edits the home players; any other side the away players, as
        /// Action_Select_All_Team_Players reads it.
        /// </summary>
        public MatchSetupTeamPlayer(enums.Home_Away home_away)
        {
            InitializeComponent();

            Disable_Banner = true;
            this.TitleImg_Visible = false;
            this.Info_Visible = true;
            this.Menu_Visible = true;

            this.Menu1_Visible = true;
            this.Menu1_Text = trans.ProvideValue("MSG_SELECT_ALL");
            this.Menu1_Command = new Command(SELECT_ALL_Command_Click);
            this.Menu2_Visible = true;
            this.Menu2_Text = trans.ProvideValue("MSG_SELECT_NONE");
            this.Menu2_Command = new Command(SELECT_NONE_Command_Click);
            this.Menu3_Visible = true;
            this.Menu3_Text = "Add Player";
            this.Menu3_Command = new Command(ADD_PLAYER_Command_Click);

            this.Done_Command = new Command(Done_Command_Click);
            this.Done_Visible = true;
            this.OK_Visible = false;
            this.Cancel_Visible = false;

            this.home_away = home_away;
            BackButtonPressed = false;

            lblTeam_name.Text = ms.mm.Side(home_away).name;
            Refresh_List();
        }

        /// <summary>
        /// PlayerModel raises no change for its flags, so after a change made outside the rows
        /// (select all / none, an edit) the rows are bound again.
        /// </summary>
        private void Refresh_List()
        {
            ViewPlayers.ItemsSource = null;
            ViewPlayers.ItemsSource = (home_away == enums.Home_Away.Home) ? ms.home_team_players : ms.away_team_players;
            Update_Total_Selcted();
        }

        private void Update_Total_Selcted()
        {
            TeamModel team = ms.mm.Side(home_away);
            Info_Text = String.Format("Players: {0}  Libero: {1}  Captain: {2}", team.AvailablePlayerCount, team.LibroCount, team.AvailableCaptainCount);
        }

        private void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            Update_Total_Selcted();
        }

        private void SELECT_ALL_Command_Click()
        {
            if (Button_Press_Delay() == true)
            {
                ms.Action_Select_All_Team_Players(home_away);
                Refresh_List();
            }
        }

        private void SELECT_NONE_Command_Click()
        {
            if (Button_Press_Delay() == true)
            {
                ms.Action_Select_None_Team_Players(home_away);
                Refresh_List();
            }
        }

        private void ADD_PLAYER_Command_Click()
        {
            AddPlayer modalPage = new AddPlayer();
            if (FixDoubleClick(modalPage))
            {
                modalPage.Add_New();
                // Only a confirmed dialog adds the new player to this team.
                modalPage.Disappearing += (sender2, e2) =>
                {
                    if (modalPage.DialogResult == true)
                    {
                        modalPage.player.side = home_away;
                        ms.mm.Side(home_away).players.Add(modalPage.player);
                        Update_Total_Selcted();
                    }
                };
                Navigation.PushModalAsync(modalPage);
            }
        }

        public void OnEdit_ViewPlayers(object sender, EventArgs e)
        {
            var mi = ((MenuItem)sender);
            PlayerModel player = ((PlayerModel)mi.CommandParameter);
            AddPlayer modalPage = new AddPlayer();
            if (FixDoubleClick(modalPage))
            {
                // AddPlayer edits the listed player itself.
                modalPage.Update(player);
                modalPage.Disappearing += (sender2, e2) => Refresh_List();
                Navigation.PushModalAsync(modalPage);
            }
        }

        private void Done_Command_Click()
        {
            // Done runs the same validation and save flow as the hardware back button.
            if (Button_Press_Delay() == true)
                OnBackButtonPressed();
        }

        /// <summary>
        /// Sets the team's players flag and saves the match in its folder.
        /// </summary>
        private void Setup_Complete(bool complete)
        {
            if (home_away == enums.Home_Away.Home)
            {
                if (complete) ms.Action_Home_Setup_Complete(); else ms.Action_Home_Setup_Not_Complete();
            }
            else
            {
                if (complete) ms.Action_Away_Setup_Complete(); else ms.Action_Away_Setup_Not_Complete();
            }
            ms.Save(Variables.gm.SavePath(Variables.gm.current_match.match_information.File_Match_Number));
        }

        /// <summary>
        /// Valid players: complete, saved, the page leaves. Otherwise MatchSetupAlert lists the
        /// errors; the part is not complete, and the page either leaves (Leave) or stays and shows
        /// the errors (Correct).
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (this.BackButtonPressed == false)
            {
                this.BackButtonPressed = true;

                ValidationResults res = ms.mm.Side(home_away).Validate_Players();
                if (res.has_errors == false)
                {
                    Setup_Complete(true);
                    BackButtonPressed = false;
                    return base.OnBackButtonPressed();
                }

                MatchSetupAlert modalPage = new MatchSetupAlert(res, this.home_away);
                modalPage.Disappearing += (sender2, e2) =>
                {
                    Setup_Complete(false);
                    BackButtonPressed = false;
                    if (modalPage.dialog_result == false)
                    {
                        Device.BeginInvokeOnMainThread(async () => await Navigation.PopModalAsync());
                    }
                    else
                    {
                        lblTeam_error.Text = String.Join("\r\n", res.errors.Select(n => n.message));
                        lblTeam_error.IsVisible = true;
                    }
                };
                PopupNavigation.Instance.PushAsync(modalPage);
            }
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            BackButtonPressed = false;
        }
    }
}
