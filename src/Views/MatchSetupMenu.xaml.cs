/*
 * Runs the match setup hub: one button for each part of setup (home players, away players, home
 * staff, away staff and match officials), each white when its completion flag on the shared
 * Variables.gm.current_match is set and red when not. Each button opens a modal editor page and
 * recolours only its own button when that editor disappears. When this page itself disappears, it
 * recomputes the overall match_setup_complete flag from the part flags and then saves the match.
 * All state is read from and written to the shared current match, which the editor pages also use.
 */
using System;
using TelviRa.Model;
using TelviRa.Model.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MatchSetupMenu : TitleMenuOKCancelContentPage
    {
        /// <summary>
        /// Used only to fetch localized label text by resource key for the button captions.
        /// </summary>
        ResX.TranslateExtension trans = new ResX.TranslateExtension();
        public MatchSetupMenu()
        {
            InitializeComponent();
            // Only the Done action is shown, and it pops this modal page.
            this.Cancel_Visible = false;
            this.OK_Visible = false;
            this.Done_Visible = true;
            this.Done_Command = new Command(DONE_Command_Click);

            // These colours reflect the flags as they stand when the page is built; later changes
            // made in the editors reach the buttons only through the Disappearing handlers
            // attached in the click methods.
            if (Variables.gm.current_match.match_home_team_setup_complete)
            {
                cmdHomePlayers.TextColor = Color.White;
            }
            else
            {
                cmdHomePlayers.TextColor = Color.Red;
            }
            if (Variables.gm.current_match.match_away_team_setup_complete)
            {
                cmdAwayPlayers.TextColor = Color.White;
            }
            else
            {
                cmdAwayPlayers.TextColor = Color.Red;
            }
            if (Variables.gm.current_match.match_home_team_officials_setup_complete)
            {
                cmdHomeOfficials.TextColor = Color.White;
            }
            else
            {
                cmdHomeOfficials.TextColor = Color.Red;
            }
            if (Variables.gm.current_match.match_away_team_officials_setup_complete)
            {
                cmdAwayOfficials.TextColor = Color.White;
            }
            else
            {
                cmdAwayOfficials.TextColor = Color.Red;
            }
            if (Variables.gm.current_match.match_officials_setup_complete)
            {
                cmdOfficials.TextColor = Color.White;
            }
            else
            {
                cmdOfficials.TextColor = Color.Red;
            }
            // Captions are the team name, a space, then a translated suffix, e.g. a home team
            // named Rovers gives "Rovers " plus the players label; cmdOfficials keeps whatever
            // text the XAML gives it.
            cmdHomePlayers.Text = Variables.gm.current_match.home_team.name + " " + trans.ProvideValue("MSM_LBL_PLAYERS");
            cmdHomeOfficials.Text = Variables.gm.current_match.home_team.name + " " + trans.ProvideValue("MSM_LBL_STAFF");
            cmdAwayPlayers.Text = Variables.gm.current_match.away_team.name + " " + trans.ProvideValue("MSM_LBL_PLAYERS");
            cmdAwayOfficials.Text = Variables.gm.current_match.away_team.name + " " + trans.ProvideValue("MSM_LBL_STAFF");
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The overall flag is recomputed before saving so the saved match carries the
            // up-to-date value.
            Check_MatchSetup();
            var match_location = Variables.gm.SavePath(Variables.gm.current_match.match_information.File_Match_Number, true, false);
            Variables.gm.current_match.Save(match_location, false, "", null, true);
        }

        /// <summary>
        /// A full match needs all five part flags set; a lite match (IsLite) ignores both team
        /// staff flags and needs only home players, away players and match officials. For example,
        /// a lite match with players and officials done but staff undone still becomes complete,
        /// while a full match in that state does not.
        /// </summary>
        private void Check_MatchSetup()
        {
            MatchModel match_info = Variables.gm.current_match;
            if (!match_info.IsLite)
            {
                if (match_info.match_home_team_setup_complete &&
                match_info.match_away_team_setup_complete &&
                match_info.match_home_team_officials_setup_complete &&
                match_info.match_away_team_officials_setup_complete &&
                match_info.match_officials_setup_complete
                )
                {
                    match_info.match_setup_complete = true;
                }
                else
                {
                    match_info.match_setup_complete = false;
                }
            }
            else
            {
                if (match_info.match_home_team_setup_complete &&
                    match_info.match_away_team_setup_complete &&
                    match_info.match_officials_setup_complete)
                {
                    // current_match is the same object as match_info, so this sets the same flag
                    // as the full-match branch.
                    Variables.gm.current_match.match_setup_complete = true;
                }
                else
                {
                    Variables.gm.current_match.match_setup_complete = false;
                }

            }
        }

        

        /// <summary>
        /// Opens the home players editor; if FixDoubleClick returns false the new page is dropped
        /// unshown.
        /// </summary>
        void cmdHomePlayers_Clicked(object sender, EventArgs e)
        {
            var p = new MatchSetupTeamPlayer(enums.Home_Away.Home);
            if (this.FixDoubleClick(p))
            {
                // Subscribed before the push so that, once the editor closes, the button colour
                // shows the flag as the editor left it.
                p.Disappearing += (sender2, e2) =>
                {
                    if (Variables.gm.current_match.match_home_team_setup_complete)
                    {
                        cmdHomePlayers.TextColor = Color.White;
                    }
                    else
                    {
                        cmdHomePlayers.TextColor = Color.Red;
                    }
                };
                // The push is not awaited, so this handler returns at once.
                Navigation.PushModalAsync(p);
            }
        }

        void cmdAwayPlayers_Clicked(object sender, EventArgs e)
        {
            var p = new MatchSetupTeamPlayer(enums.Home_Away.Away);
            if (this.FixDoubleClick(p))
            {
                p.Disappearing += (sender2, e2) =>
                {
                    if (Variables.gm.current_match.match_away_team_setup_complete)
                    {
                        cmdAwayPlayers.TextColor = Color.White;
                    }
                    else
                    {
                        cmdAwayPlayers.TextColor = Color.Red;
                    }
                };
                Navigation.PushModalAsync(p);
            }
        }

        void DONE_Command_Click()
        {
            // The page is popped only when Button_Press_Delay returns true; otherwise the tap does
            // nothing.
            if (this.Button_Press_Delay() == true)
            {
                Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// The same editor class serves home staff, away staff and match officials, chosen by the
        /// Home, Away or None argument.
        /// </summary>
        void cmdHomeOfficials_Clicked(object sender, EventArgs e)
        {
            var p = new MatchSetupOfficialsV2(enums.Home_Away.Home);
            if (this.FixDoubleClick(p))
            {
                p.Disappearing += (sender2, e2) =>
                {
                    if (Variables.gm.current_match.match_home_team_officials_setup_complete)
                    {
                        cmdHomeOfficials.TextColor = Color.White;
                    }
                    else
                    {
                        cmdHomeOfficials.TextColor = Color.Red;
                    }
                };
                Navigation.PushModalAsync(p);
            }
        }

        void cmdAwayOfficials_Clicked(object sender, EventArgs e)
        {
            var p = new MatchSetupOfficialsV2(enums.Home_Away.Away);
            if (this.FixDoubleClick(p))
            {
                p.Disappearing += (sender2, e2) =>
                {
                    if (Variables.gm.current_match.match_away_team_officials_setup_complete)
                    {
                        cmdAwayOfficials.TextColor = Color.White;
                    }
                    else
                    {
                        cmdAwayOfficials.TextColor = Color.Red;
                    }
                };
                Navigation.PushModalAsync(p);
            }
        }

        void cmdOfficials_Clicked(object sender, EventArgs e)
        {
            // None selects the match officials rather than either team's staff.
            var p = new MatchSetupOfficialsV2(enums.Home_Away.None);
            if (this.FixDoubleClick(p))
            {
                p.Disappearing += (sender2, e2) =>
                {
                    if (Variables.gm.current_match.match_officials_setup_complete)
                    {
                        cmdOfficials.TextColor = Color.White;
                    }
                    else
                    {
                        cmdOfficials.TextColor = Color.Red;
                    }
                };
                Navigation.PushModalAsync(p);
            }
        }

        void CmdSignoff_Clicked(object sender, EventArgs e)
        {
            // Opened without a Disappearing handler, so no button colour is refreshed when it
            // closes.
            var p = new Roster(true);
            if (this.FixDoubleClick(p))
            {
                Navigation.PushModalAsync(p);
            }
        }
    }
}
