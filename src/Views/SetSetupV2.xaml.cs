using System;
using TelviRa.ResX;
using TelviRa.Model.Interface;
using TelviRa.Model.Enums;
using TelviRa.Model;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetSetupV2 : TitleMenuOKCancelContentPage
    {
        TranslateExtension trans = new TranslateExtension();
        SetSetupInterfaceModelV2 im = new SetSetupInterfaceModelV2(Variables.gm.current_match);

        public SetSetupV2()
        {
            // The line-up views read the binding context, which is set only after this. The event
            // is subscribed before Update_Interface(true) so that the first update also draws both
            // teams and the selection buttons.
            InitializeComponent();
            im.interface_update_event += Im_update_interface_event;
            lblteamselection.Text = string.Format(trans.ProvideValue("SS_LBL_SELECTION"), im.mm.home_team.name);
            DrawPlayerSelectButtond();
            this.OK_Visible = false;
            this.Cancel_Visible = false;
            this.BindingContext = im;
            im.Update_Interface(true);
        }
        /// <summary>
        /// Text follows left/right order: the left-hand team goes on cmdHomePlayers, matching the
        /// side chosen in cmdHomePlayers_Clicked.
        /// </summary>
        void DrawPlayerSelectButtond()
        {
            if (im.mm.current_set.left_side_team == Model.Enums.enums.Home_Away.Home)
            {
                cmdHomePlayers.Text = "(" + im.mm.current_set.home_team_side.ToString() + ")" + im.mm.home_team.name;
                cmdAwayPlayers.Text = "(" + im.mm.current_set.away_team_side.ToString() + ")" + im.mm.away_team.name;
            }
            else
            {
                cmdHomePlayers.Text = "(" + im.mm.current_set.away_team_side.ToString() + ")" + im.mm.away_team.name;
                cmdAwayPlayers.Text = "(" + im.mm.current_set.home_team_side.ToString() + ")" + im.mm.home_team.name;
            }
        }
        /// <summary>
        /// Only the team drawing is queued to the main thread. The button texts and layout calls
        /// below run at once on the raising thread, before that queued drawing.
        /// </summary>
        void Im_update_interface_event(object sender)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Draw_Team(Model.Enums.enums.Home_Away.Home);
                Draw_Team(Model.Enums.enums.Home_Away.Away);
            });
            DrawPlayerSelectButtond();
            this.UpdateChildrenLayout();
            this.ForceLayout();
        }
        /// <summary>
        /// Controls prefixed "Home" are the left-hand slots on screen, and controls prefixed "Away"
        /// are the right-hand ones; they do not always hold the home team. Stub picks the slot set
        /// from left_side_team. For example, an away team on the left is drawn into
        /// HomePos1..HomePosN and lblHomeTeamName. In these labels the "*" marks whichever team is
        /// on the left.
        /// </summary>
        void Draw_Team(Model.Enums.enums.Home_Away side)
        {
            PlayerModel player = null;

            string stub = side.ToString();
            if (side == Model.Enums.enums.Home_Away.Home)
            {
                if (im.mm.current_set.left_side_team == Model.Enums.enums.Home_Away.Home)
                {
                    lblHomeTeamName.Text = "(" + im.mm.current_set.home_team_side.ToString() + "*)" + im.mm.home_team.name;
                    stub = "Home";
                }
                else
                {
                    lblAwayTeamName.Text = "(" + im.mm.current_set.home_team_side.ToString() + ")" + im.mm.home_team.name;
                    stub = "Away";
                }
            }
            else
            {
                if (im.mm.current_set.left_side_team == Model.Enums.enums.Home_Away.Home)
                {
                    lblAwayTeamName.Text = "(" + im.mm.current_set.away_team_side.ToString() + ")" + im.mm.away_team.name;
                    stub = "Away";
                }
                else
                {
                    lblHomeTeamName.Text = "(" + im.mm.current_set.away_team_side.ToString() + "*)" + im.mm.away_team.name;
                    stub = "Home";
                }

            }
            // Lite matches have no positions drawn, so only the team labels are updated.
            if (!im.mm.IsLite)
            {
                // Positions run from 1 to number_of_players inclusive, so six players touch
                // Pos1..Pos6. The page must hold a VolleyButton named for every such position, or
                // the cast yields null.
                for (int i = 1; i < im.mm.number_of_players + 1; i++)
                {
                    // Players are still looked up by their real side, while stub only chooses
                    // where they appear.
                    player = im.mm.Get_Team_Players_From_Pos(side, i);
                    if (player != null)
                    {
                        var foundVoley = this.FindByName(stub + "Pos" + i) as CustomRenderer.VolleyButton;
                        foundVoley.IsVisible = true;
                        foundVoley.Text = player.shirt_number.ToString();
                        // A field captain shows the captain marker even when they are not the team
                        // captain.
                        if (player.field_captain)
                        {
                            foundVoley.IsCaptain = true;
                        }
                        else
                        {
                            foundVoley.IsCaptain = player.captain;
                        }
                    }
                    else
                    {
                        var foundVoley = this.FindByName(stub + "Pos" + i) as CustomRenderer.VolleyButton;
                        foundVoley.IsVisible = true;
                        foundVoley.Text = "";
                        foundVoley.IsCaptain = false;
                    }
                }
            }
        }

        private void cmdConfirmSet_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                if (im.Match_SignedOff())
                {
                    var client_response = DisplayAlert(trans.ProvideValue("MSG_CONFIRM"), trans.ProvideValue("MSG_CONFIRM_SURE"), trans.ProvideValue("MSG_YES"), trans.ProvideValue("MSG_NO"));
                    // The continuation may run off the UI thread, which is why navigation is sent
                    // back through BeginInvokeOnMainThread.
                    client_response.ContinueWith(
                        task =>
                        {
                            if (task.Result)
                            {
                                im.Set_Confirmed();
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await Navigation.PopModalAsync();
                                });
                            }
                        }
                    );
                }
                else
                {
                    // With no sign-off yet, the roster opens for signing instead. When it closes,
                    // sign-off is checked again. A yes there only saves the match; it does not
                    // confirm the set or close this page.
                    Roster modalPage = new Roster(true);

                    if (FixDoubleClick(modalPage))
                    {
                        modalPage.Disappearing += (object sender2, EventArgs e2) =>
                        {
                            GC.Collect();
                            if (im.Match_SignedOff())
                            {
                                var client_response = DisplayAlert(trans.ProvideValue("MSG_CONFIRM"), trans.ProvideValue("MSG_CONFIRM_SURE"), trans.ProvideValue("MSG_YES"), trans.ProvideValue("MSG_NO"));
                                client_response.ContinueWith(
                                    task =>
                                    {
                                        if (task.Result)
                                        {
                                            // This save runs inside the dialog continuation, after
                                            // the roster page has already gone.
                                            im.mm.Save("", true, "", null, true);
                                            GC.Collect();
                                        }
                                    }
                                );
                            }
                        };
                        Navigation.PushModalAsync(modalPage);
                    }
                }
            }
        }

        private void cmdUndo_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                var client_response = DisplayAlert(trans.ProvideValue("MSG_CONFIRM"), trans.ProvideValue("MSG_CONFIRM_SURE"), trans.ProvideValue("MSG_YES"), trans.ProvideValue("MSG_NO"));
                client_response.ContinueWith(
                    task =>
                    {
                        if (task.Result)
                        {

                            im.Action_Undo();
                            // Every action is saved right after it is taken, so an undo is stored
                            // at once.
                            im.mm.Save("", true, "", null, true);
                        }
                    }
                );
            }
        }

        private void CmdMatchSignOff_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                Roster modalPage = new Roster(true);

                if (FixDoubleClick(modalPage))
                {
                    // The sign-off state is read again when the roster closes, because it may have
                    // changed while the roster was open.
                    modalPage.Disappearing += (object sender2, EventArgs e2) =>
                    {
                        GC.Collect();
                        if (im.Match_SignedOff())
                        {
                            var client_response = DisplayAlert(trans.ProvideValue("MSG_CONFIRM"), trans.ProvideValue("MSG_CONFIRM_SURE"), trans.ProvideValue("MSG_YES"), trans.ProvideValue("MSG_NO"));
                            client_response.ContinueWith(
                                task =>
                                {
                                    if (task.Result)
                                    {
                                        // In lite mode the sign-off also confirms the set and
                                        // closes this page. Otherwise it records the sign-off and
                                        // stays here.
                                        if (im.mm.IsLite)
                                        {
                                            im.Set_Confirmed();
                                            im.mm.Save("", true, "", null, true);
                                            GC.Collect();
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await Navigation.PopModalAsync();
                                            });
                                        }
                                        else
                                        {
                                            im.Action_Match_Signed_Off();
                                            im.mm.Save("", true, "", null, true);
                                            GC.Collect();
                                        }
                                    }
                                }
                            );
                        }
                    };
                    Navigation.PushModalAsync(modalPage);
                }
            }
        }

        private void cmdSelectOk_Clicked(object sender, EventArgs e)
        {
            im.Server_Recive_OK_Click();
        }

        private void cmdTestAscnc_Clicked(object sender, EventArgs e)
        {
            im.save_state_test();
        }

        private void cmdHomeTeamServer_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                im.Action_Home_Team_Server();

            }
        }

        private void cmdHomeTeamRecieve_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                im.Action_Home_Team_Receive();
            }
        }

        private void cmdHomeTeamSideA_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                im.Action_Home_Team_SideA();
                // Here the "*" marks the serving team, not the left-hand side as in Draw_Team. The
                // two buttons follow home and away order no matter which side each team is on.
                if (im.mm.current_set.team_current_serve == Model.Enums.enums.Home_Away.Home)
                {
                    cmdHomePlayers.Text = "(" + im.mm.current_set.home_team_side.ToString() + "*)" + im.mm.home_team.name;
                    cmdAwayPlayers.Text = "(" + im.mm.current_set.away_team_side.ToString() + ")" + im.mm.away_team.name;
                }
                else
                {
                    cmdHomePlayers.Text = "(" + im.mm.current_set.home_team_side.ToString() + ")" + im.mm.home_team.name;
                    cmdAwayPlayers.Text = "(" + im.mm.current_set.away_team_side.ToString() + "*)" + im.mm.away_team.name;
                }
            }
        }

        private void cmdHomeTeamSideB_Clicked(object sender, EventArgs e)
        {
            im.Action_Home_Team_SideB();

            if (im.mm.current_set.team_current_serve == Model.Enums.enums.Home_Away.Home)
            {
                cmdHomePlayers.Text = "(" + im.mm.current_set.home_team_side.ToString() + "*)" + im.mm.home_team.name;
                cmdAwayPlayers.Text = "(" + im.mm.current_set.away_team_side.ToString() + ")" + im.mm.away_team.name;
            }
            else
            {
                cmdHomePlayers.Text = "(" + im.mm.current_set.home_team_side.ToString() + ")" + im.mm.home_team.name;
                cmdAwayPlayers.Text = "(" + im.mm.current_set.away_team_side.ToString() + "*)" + im.mm.away_team.name;
            }

        }

        /// <summary>
        /// This button is labelled after the left-hand team, so it opens the line-up for whichever
        /// team sits on the left.
        /// </summary>
        private void cmdHomePlayers_Clicked(object sender, EventArgs e)
        {
            Model.Enums.enums.Home_Away side = Model.Enums.enums.Home_Away.Home;
            if (im.mm.current_set.left_side_team == Model.Enums.enums.Home_Away.Home)
            {
                side = Model.Enums.enums.Home_Away.Home;
            }
            else
            {
                side = Model.Enums.enums.Home_Away.Away;
            }
            PlayerLineupv2 modalPage = new PlayerLineupv2(side);

            if (FixDoubleClick(modalPage))
            {
                // Closing the line-up page always reports the players as confirmed, whether or not
                // anything was changed.
                modalPage.Disappearing += (object sender2, EventArgs e2) =>
                {
                    im.Action_Team_Players_Confirmed();
                };


                Device.BeginInvokeOnMainThread(() =>
                {
                    Navigation.PushModalAsync(modalPage);
                });
            }
        }

        /// <summary>
        /// This button is labelled after the right-hand team, so it opens the line-up for whichever
        /// team is not on the left.
        /// </summary>
        private void cmdAwayPlayers_Clicked(object sender, EventArgs e)
        {
            Model.Enums.enums.Home_Away side = Model.Enums.enums.Home_Away.Away;
            if (im.mm.current_set.left_side_team == Model.Enums.enums.Home_Away.Away)
            {
                side = Model.Enums.enums.Home_Away.Home;
            }
            else
            {
                side = Model.Enums.enums.Home_Away.Away;
            }
            PlayerLineupv2 modalPage = new PlayerLineupv2(side);

            if (FixDoubleClick(modalPage))
            {
                modalPage.Disappearing += (object sender2, EventArgs e2) =>
                {
                    im.Action_Team_Players_Confirmed();

                };

                Device.BeginInvokeOnMainThread(() =>
                {
                    Navigation.PushModalAsync(modalPage);
                });
            }
        }


        /// <summary>
        /// Only 5 or 6 are passed from this page.
        /// </summary>
        private void Cmd5Players_Clicked(object sender, EventArgs e)
        {
            im.Set_No_ofPlayers(5);
        }

        private void Cmd6Players_Clicked(object sender, EventArgs e)
        {
            im.Set_No_ofPlayers(6);
        }

        private void cmdShowRoster_Click(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                // false is passed here, while the sign-off paths pass true; this path sets no
                // close handler and so triggers no confirmation.
                Roster modalPage = new Roster(false);

                if (FixDoubleClick(modalPage))
                {
                    Navigation.PushModalAsync(modalPage);
                }
            }
        }
    }
}
