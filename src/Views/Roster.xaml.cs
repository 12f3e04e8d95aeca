/*
 * A Xamarin.Forms page that shows the current match's roster and collects the captains' and
 * coaches' signatures for each team. The constructor and HomeTeam/AwayTeam decide which team's
 * signature layout is visible, and Update_Buttons then syncs those buttons with the flags in
 * Variables.gm.current_match. Each signature button opens a SignPadForm modal for its role, and
 * the buttons are refreshed when that modal disappears. The sort buttons choose a key, flip that
 * key's direction and call UpdateInterface; the close button is throttled by a time stamp.
 */
using System;
using TelviRa.Model.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviRa.Views
{
    public partial class Roster : ContentPage
    {
        TelviRa.Model.MatchModel mm;
        /// <summary>
        /// The key chosen by the last sort button press; it starts at ID.
        /// </summary>
        enums.Sort_By sort_By = enums.Sort_By.ID;
        /// <summary>
        /// Each sort key keeps its own direction flag, flipped on every press of its button. AscId
        /// starts true, so the first ID press sets it false.
        /// </summary>
        bool AscId = true;
        bool AscLic = true;
        bool AscName = true;
        /// <summary>
        /// Time of the last accepted close press. It defaults to DateTime.MinValue, so the first
        /// press always passes.
        /// </summary>
        DateTime button_delay;

        /// <summary>
        /// The roster of the current match; with signoff the captains' and coaches' signature
        /// buttons of both teams are shown (the pre-match sign-off), otherwise it is only shown.
        /// </summary>
        public Roster(bool signoff)
        {
            InitializeComponent();
            LayoutHome.IsVisible = signoff;
            LayoutAway.IsVisible = signoff;
            UpdateInterface();
        }

        /// <summary>
        /// Accepts a press and restarts the window only if more than Variables.BUTTON_WAIT
        /// milliseconds have passed since the last accepted one. With a 500 ms wait, a press 300 ms
        /// after the last is rejected and leaves the stamp unchanged.
        /// </summary>
        private bool Button_Press_Delay()
        {
            if (button_delay.AddMilliseconds(Variables.BUTTON_WAIT) < DateTime.Now)
            {
                button_delay = DateTime.Now;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The licence shown after the name of the player at index.
        /// </summary>
        private string GetLicence(System.Collections.ObjectModel.ObservableCollection<TelviRa.Model.PlayerModel> team, int index)
        {
            return team[index].license;
        }

        /// <summary>
        /// Coach buttons are shown only when the team has a coach. Checked states are refreshed
        /// only for visible layouts, so a hidden team's buttons keep their old state until its
        /// layout is shown and this runs again.
        /// </summary>
        private void Update_Buttons()
        {
            if (Variables.gm.current_match.home_team_has_coach)
                cmdHomeCoachSignature.IsVisible = true;
            else
                cmdHomeCoachSignature.IsVisible = false;

            if (Variables.gm.current_match.away_team_has_coach)
                cmdAwayCoachSignature.IsVisible = true;
            else
                cmdAwayCoachSignature.IsVisible = false;

            if (LayoutHome.IsVisible)
            {
                if (Variables.gm.current_match.home_team_coach_sig_validated)
                    cmdHomeCoachSignature.Checked = true; 
                else
                    cmdHomeCoachSignature.Checked = false;

                if (Variables.gm.current_match.home_team_captain_sig_validated)
                    cmdHomeCaptainSignature.Checked = true; 
                else
                    cmdHomeCaptainSignature.Checked = false;
            }
            if (LayoutAway.IsVisible)
            {
                if (Variables.gm.current_match.away_team_coach_sig_validated)
                    cmdAwayCoachSignature.Checked = true; 
                else
                    cmdAwayCoachSignature.Checked = false;

                if (Variables.gm.current_match.away_team_captain_sig_validated)
                    cmdAwayCaptainSignature.Checked = true;
                else
                    cmdAwayCaptainSignature.Checked = false;
            }
        }

        /// <summary>
        /// Shows only the home team's signature layout, overriding the visibility the constructor
        /// set from signoff, then refreshes the buttons for it.
        /// </summary>
        public void HomeTeam()
        {
            txtTitle.Text = "Home Team: " + Variables.gm.current_match.home_team.name;
            LayoutHome.IsVisible = true;
            LayoutAway.IsVisible = false;
            Update_Buttons();
        }
        /// <summary>
        /// The away-team counterpart of HomeTeam.
        /// </summary>
        public void AwayTeam()
        {
            txtTitle.Text = "Away Team: " + Variables.gm.current_match.away_team.name;
            LayoutHome.IsVisible = false;
            LayoutAway.IsVisible = true;
            Update_Buttons();
        }

        /// <summary>
        /// The throttle keeps a quick double tap from popping two modals.
        /// </summary>
        private void cmdClose_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
                Navigation.PopModalAsync();
        }

        /// <summary>
        /// Returns true unless the top modal already has the same page type. A second tap while a
        /// SignPadForm is on top therefore opens no second pad, though the page has already been
        /// constructed by the caller.
        /// </summary>
        private bool FixDoubleClick(Object modalPage)
        {
            if (Navigation.ModalStack.Count == 0 ||
                    Navigation.ModalStack[Navigation.ModalStack.Count - 1].GetType() != modalPage.GetType())
                return true;
            else
                return false;
        }

        private void cmdHomeCaptainSignature_Clicked(object sender, EventArgs e)
        {
            var modalPage = new SignPadForm(enums.start_sign_off.match_home_captain);
            if (FixDoubleClick(modalPage))
            {
                // The handler is attached before the push so that closing the pad re-reads the
                // validated flags the pad may have set.
                modalPage.Disappearing += (sender2, e2) =>
                {
                    Update_Buttons();
                };
                Navigation.PushModalAsync(modalPage);
            }
        }

        private void cmdHomeCoachSignature_Clicked(object sender, EventArgs e)
        {
            var modalPage = new SignPadForm(enums.start_sign_off.match_home_coach);
            if (FixDoubleClick(modalPage))
            {
                modalPage.Disappearing += (sender2, e2) =>
                {
                    Update_Buttons();
                };
                Navigation.PushModalAsync(modalPage);
            }
        }

        private void cmdAwayCaptainSignature_Clicked(object sender, EventArgs e)
        {
            var modalPage = new SignPadForm(enums.start_sign_off.match_away_captain);
            if (FixDoubleClick(modalPage))
            {
                modalPage.Disappearing += (sender2, e2) =>
                {
                    Update_Buttons();
                };
                Navigation.PushModalAsync(modalPage);
            }
        }

        private void cmdAwayCoachSignature_Clicked(object sender, EventArgs e)
        {
            var modalPage = new SignPadForm(enums.start_sign_off.match_away_coach);
            if (FixDoubleClick(modalPage))
            {
                modalPage.Disappearing += (sender2, e2) =>
                {
                    Update_Buttons();
                };
                Navigation.PushModalAsync(modalPage);
            }
        }

        /// <summary>
        /// A sort press flips the direction even when the key was already selected, so repeated
        /// presses alternate the order.
        /// </summary>
        private void CmdSortByName_Clicked(object sender, EventArgs e)
        {
            sort_By = enums.Sort_By.Name;
            AscName = !AscName;
            UpdateInterface();
        }

        private void CmdSortByID_Clicked(object sender, EventArgs e)
        {
            sort_By = enums.Sort_By.ID;
            AscId = !AscId;
            UpdateInterface();
        }

        private void CmdSortByLicence_Clicked(object sender, EventArgs e)
        {
            sort_By = enums.Sort_By.Licence;
            AscLic = !AscLic;
            UpdateInterface();
        }

    }
}
