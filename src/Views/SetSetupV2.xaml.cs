/*
 * Runs a set-setup screen built in code and bound to a SetSetupInterfaceModelV2 made from the
 * current match. Each section shows or hides by one of that model's enable_interface_* flags.
 * Button handlers pass the user's choices to the model: serve or receive, side, player count,
 * lineups, sign-off, undo and confirm. Many do so only after a yes/no alert, or once a modal
 * Roster or PlayerLineupv2 page closes. The model's update event redraws both courts and the
 * lineup buttons on the main thread, and the team on the left of the court is drawn in the left
 * column (HomePos buttons, lblHomeTeamName), whichever team that is.
 */
using TelviRa.Converter;
using CustomRenderer;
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
        /// <summary>
        /// Built once, when the page is constructed, from Variables.gm.current_match. It is the
        /// binding context for every enable_interface_* and tick binding, and every handler reads
        /// and changes the set through im.mm.
        /// </summary>
        SetSetupInterfaceModelV2 im = new SetSetupInterfaceModelV2(Variables.gm.current_match);

        public SetSetupV2()
        {
            // Must run first: it creates every control that the lines below set text on.
            InitializeComponent();
            // Subscribed before Update_Interface(true) below, so any update event raised during
            // that first call already redraws the courts.
            im.interface_update_event += Im_update_interface_event;
            // Replaces the placeholder text set in InitializeComponent with the translated format
            // filled in with the home team's name.
            lblteamselection.Text = string.Format(trans.ProvideValue("SS_LBL_SELECTION"), im.mm.home_team.name);
            DrawPlayerSelectButtond();
            this.OK_Visible = false;
            this.Cancel_Visible = false;
            // Set after the controls exist, so the bindings made in InitializeComponent resolve
            // against im from here on.
            this.BindingContext = im;
            im.Update_Interface(true);
        }
        void DrawPlayerSelectButtond()
        {
            // cmdHomePlayers always shows the team on the left and cmdAwayPlayers the team on the
            // right, each as "(court side)name". For example, with the away team on the left, the
            // left button reads "(" + away_team_side + ")" + away name.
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
        /// The event can be raised off the UI thread (a model action in a dialog continuation), so
        /// the team drawing, the button texts and the layout calls are all queued to the main
        /// thread.
        /// </summary>
        void Im_update_interface_event(object sender)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Draw_Team(Model.Enums.enums.Home_Away.Home);
                Draw_Team(Model.Enums.enums.Home_Away.Away);
                DrawPlayerSelectButtond();
                // Layout runs again after the buttons' visibility and texts have changed in the
                // calls above.
                this.UpdateChildrenLayout();
                this.ForceLayout();
            });
        }
        /// <summary>
        /// The side argument picks the team, and left_side_team picks the column. For example, side
        /// Home with left_side_team Away writes lblAwayTeamName and fills the AwayPos buttons, the
        /// right-hand grid, with home players.
        /// </summary>
        void Draw_Team(Model.Enums.enums.Home_Away side)
        {
            PlayerModel player = null;

            // Overwritten in each of the four branches below; only the column name chosen there is
            // used in the lookup.
            string stub = side.ToString();
            if (side == Model.Enums.enums.Home_Away.Home)
            {
                if (im.mm.current_set.left_side_team == Model.Enums.enums.Home_Away.Home)
                {
                    // The "*" goes on lblHomeTeamName, the left column's label, whichever team is
                    // drawn there.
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
            // In Lite mode only the team label changes; the position buttons keep whatever state
            // they already had, hidden unless shown before.
            if (!im.mm.IsLite)
            {
                // Positions 1 to number_of_players are visited; with 5 players, Pos1 to Pos5 are
                // redrawn and Pos6 keeps its previous state. The names registered in
                // InitializeComponent cover positions 1 to 6.
                for (int i = 1; i < im.mm.number_of_players + 1; i++)
                {
                    // Players are fetched by team, while the button below is found by the column
                    // name in stub.
                    player = im.mm.Get_Team_Players_From_Pos(side, i);
                    if (player != null)
                    {
                        var foundVoley = this.FindByName(stub + "Pos" + i) as CustomRenderer.VolleyButton;
                        foundVoley.IsVisible = true;
                        foundVoley.Text = player.shirt_number.ToString();
                        // A field captain gets the captain marker; otherwise the marker follows
                        // player.captain.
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
                        // An empty position is still shown, with blank text and no captain marker.
                        var foundVoley = this.FindByName(stub + "Pos" + i) as CustomRenderer.VolleyButton;
                        foundVoley.IsVisible = true;
                        foundVoley.Text = "";
                        foundVoley.IsCaptain = false;
                    }
                }
            }
        }

        /// <summary>
        /// If the match is already signed off, one yes confirms the set and closes the page.
        /// Otherwise the roster opens first, as described below.
        /// </summary>
        private void cmdConfirmSet_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                if (im.Match_SignedOff())
                {
                    var client_response = DisplayAlert(trans.ProvideValue("MSG_CONFIRM"), trans.ProvideValue("MSG_CONFIRM_SURE"), trans.ProvideValue("MSG_YES"), trans.ProvideValue("MSG_NO"));
                    // The continuation can run off the UI thread, so the page is closed through
                    // BeginInvokeOnMainThread.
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
                    // sign-off is checked again, and a yes there confirms the set, saves the match
                    // and closes this page.
                    Roster modalPage = new Roster(true);

                    // The roster is pushed, and its close handler attached, only when
                    // FixDoubleClick returns true.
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
                                            im.Set_Confirmed();
                                            im.mm.Save("", true, "", null, true);
                                            GC.Collect();
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await Navigation.PopModalAsync();
                                            });
                                        }
                                    }
                                );
                            }
                        };
                        // The push is not awaited; the flow carries on in the Disappearing handler
                        // above.
                        Navigation.PushModalAsync(modalPage);
                    }
                }
            }
        }

        /// <summary>
        /// After a yes, the model undoes its last action and the match is saved, both inside the
        /// continuation. The screen refreshes through the update event, which queues its drawing to
        /// the main thread.
        /// </summary>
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
                            im.mm.Save("", true, "", null, true);
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Opens the roster for signing. When it closes and the match is signed off, a yes takes
        /// one of two paths. In Lite mode it confirms the set, saves and closes this page.
        /// Otherwise it records the sign-off with Action_Match_Signed_Off and saves, and the page
        /// stays open.
        /// </summary>
        private void CmdMatchSignOff_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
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
            // Button_Press_Delay gates the action; when it returns false the click is dropped.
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
                // two buttons follow left/right order as in DrawPlayerSelectButtond: side A puts
                // the home team on the left, side B the away team.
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

        /// <summary>
        /// Mirrors the side A handler. After side B the left button shows the away team and the
        /// right button the home team, and "*" again marks the server. For example, with home
        /// serving, cmdAwayPlayers reads "(" + home_team_side + "*)" + home name.
        /// </summary>
        private void cmdHomeTeamSideB_Clicked(object sender, EventArgs e)
        {
            im.Action_Home_Team_SideB();

            if (im.mm.current_set.team_current_serve == Model.Enums.enums.Home_Away.Home)
            {
                cmdAwayPlayers.Text = "(" + im.mm.current_set.home_team_side.ToString() + "*)" + im.mm.home_team.name;
                cmdHomePlayers.Text = "(" + im.mm.current_set.away_team_side.ToString() + ")" + im.mm.away_team.name;
            }
            else
            {
                cmdAwayPlayers.Text = "(" + im.mm.current_set.home_team_side.ToString() + ")" + im.mm.home_team.name;
                cmdHomePlayers.Text = "(" + im.mm.current_set.away_team_side.ToString() + "*)" + im.mm.away_team.name;
            }

        }

        /// <summary>
        /// The left button opens the lineup of the team on the left, which is the home team only
        /// when left_side_team is Home.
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
                // Runs each time the lineup page disappears, confirming that team's players in the
                // model.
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
        /// The right button opens the lineup of the team on the right. For example, with
        /// left_side_team Away, the right-hand team is Home.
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
        /// Only the model changes here; Draw_Team's loop follows number_of_players on the next
        /// redraw.
        /// </summary>
        private void Cmd5Players_Clicked(object sender, EventArgs e)
        {
            im.Set_No_ofPlayers(5);
        }

        private void Cmd6Players_Clicked(object sender, EventArgs e)
        {
            im.Set_No_ofPlayers(6);
        }

        /// <summary>
        /// Opens Roster(false) rather than the Roster(true) used in the sign-off flows. No
        /// Disappearing handler is attached, so closing it triggers no check or save.
        /// </summary>
        private void cmdShowRoster_Click(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                Roster modalPage = new Roster(false);

                if (FixDoubleClick(modalPage))
                {
                    Navigation.PushModalAsync(modalPage);
                }
            }
        }

        /// <summary>
        /// Filled by InitializeComponent; only the twelve position buttons are also registered by
        /// name for Draw_Team's FindByName lookups.
        /// </summary>
        private FlatButton cmdShowRoster;
        private Label lblHomeTeamName;
        private VolleyButton HomePos1;
        private VolleyButton HomePos2;
        private VolleyButton HomePos3;
        private VolleyButton HomePos4;
        private VolleyButton HomePos5;
        private VolleyButton HomePos6;
        private Label lblAwayTeamName;
        private VolleyButton AwayPos1;
        private VolleyButton AwayPos2;
        private VolleyButton AwayPos3;
        private VolleyButton AwayPos4;
        private VolleyButton AwayPos5;
        private VolleyButton AwayPos6;
        private FlatButton Cmd5Players;
        private FlatButton Cmd6Players;
        private Label lblteamselection;
        private FlatButton cmdHomeTeamServer;
        private FlatButton cmdHomeTeamRecieve;
        private FlatButton cmdHomeTeamSideA;
        private FlatButton cmdHomeTeamSideB;
        private FlatButton cmdSelectOk;
        private FlatButton CmdMatchSignOff;
        private FlatButton cmdHomePlayers;
        private FlatButton cmdAwayPlayers;
        private FlatButton cmdConfirmSet;
        private FlatButton cmdUndo;

        private void InitializeComponent()
        {
            var showHideConverter = new ShowHideConverter();
            Resources = new ResourceDictionary();
            Resources.Add("ShowHideConverter", showHideConverter);
            BackgroundColor = Color.White;

            var templateView = new ContentView
            {
                ControlTemplate = (ControlTemplate)FindResource("TitleMenuOKCancelContentPage")
            };

            var mainLayout = new StackLayout
            {
                Margin = new Thickness(10, 2, 10, 2),
                BackgroundColor = Color.AliceBlue,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            cmdShowRoster = CreateFlatButton("SetSetupButtonStyleLightGreen", "Show Roster");
            cmdShowRoster.Clicked += cmdShowRoster_Click;
            mainLayout.Children.Add(cmdShowRoster);

            // Court positions of both teams
            var positionsLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            positionsLayout.SetBinding(VisualElement.IsVisibleProperty, "enable_interface_selection4");

            var positionsGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            positionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            positionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            positionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });

            var homeLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            lblHomeTeamName = CreateLabel(NamedSize.Medium, Translate("SS_LBL_SELECTION_HOME"));
            lblHomeTeamName.HeightRequest = 50;
            homeLayout.Children.Add(lblHomeTeamName);

            var homeGrid = CreatePositionGrid();
            HomePos5 = CreatePositionButton("V", "SetButtonRed");
            homeGrid.Children.Add(HomePos5, 0, 0);
            HomePos6 = CreatePositionButton("VI", "SetButtonRed");
            homeGrid.Children.Add(HomePos6, 0, 1);
            HomePos1 = CreatePositionButton("I", "SetButtonRed");
            HomePos1.BorderWidth = 4;
            homeGrid.Children.Add(HomePos1, 0, 2);
            HomePos4 = CreatePositionButton("IV", "SetButtonRed");
            homeGrid.Children.Add(HomePos4, 1, 0);
            HomePos3 = CreatePositionButton("III", "SetButtonRed");
            homeGrid.Children.Add(HomePos3, 1, 1);
            HomePos2 = CreatePositionButton("II", "SetButtonRed");
            homeGrid.Children.Add(HomePos2, 1, 2);
            homeLayout.Children.Add(homeGrid);
            positionsGrid.Children.Add(homeLayout, 0, 0);

            var awayLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            lblAwayTeamName = CreateLabel(NamedSize.Medium, "Make Selection for Home Team");
            lblAwayTeamName.HeightRequest = 50;
            awayLayout.Children.Add(lblAwayTeamName);

            var awayGrid = CreatePositionGrid();
            AwayPos2 = CreatePositionButton("II", "SetButtonBlue");
            awayGrid.Children.Add(AwayPos2, 0, 0);
            AwayPos3 = CreatePositionButton("III", "SetButtonBlue");
            awayGrid.Children.Add(AwayPos3, 0, 1);
            AwayPos4 = CreatePositionButton("IV", "SetButtonBlue");
            awayGrid.Children.Add(AwayPos4, 0, 2);
            AwayPos1 = CreatePositionButton("I", "SetButtonBlue");
            AwayPos1.BorderWidth = 4;
            awayGrid.Children.Add(AwayPos1, 1, 0);
            AwayPos6 = CreatePositionButton("VI", "SetButtonBlue");
            awayGrid.Children.Add(AwayPos6, 1, 1);
            AwayPos5 = CreatePositionButton("V", "SetButtonBlue");
            awayGrid.Children.Add(AwayPos5, 1, 2);
            awayLayout.Children.Add(awayGrid);
            positionsGrid.Children.Add(awayLayout, 1, 0);

            positionsLayout.Children.Add(positionsGrid);
            mainLayout.Children.Add(positionsLayout);

            // Number of players
            var playersCountLayout = CreateSection("enable_interface_noplayers");
            playersCountLayout.Children.Add(CreateLabel(NamedSize.Default, "Mumber of players"));
            Cmd5Players = CreateFlatButton("SetSetupButtonStyleLightGreen", "5");
            Cmd5Players.Clicked += Cmd5Players_Clicked;
            playersCountLayout.Children.Add(Cmd5Players);
            Cmd6Players = CreateFlatButton("SetSetupButtonStyleLightGreen", "6");
            Cmd6Players.Clicked += Cmd6Players_Clicked;
            playersCountLayout.Children.Add(Cmd6Players);
            mainLayout.Children.Add(playersCountLayout);

            // Serve / receive and side of the home team
            var selectionLayout = CreateSection("enable_interface_selection1");
            lblteamselection = CreateLabel(NamedSize.Medium, Translate("SS_LBL_SELECTION_HOME"));
            selectionLayout.Children.Add(lblteamselection);
            selectionLayout.Children.Add(CreateLabel(NamedSize.Default, Translate("SS_LBL_SERVE_RECIVE")));

            cmdHomeTeamServer = CreateFlatButton("SetSetupButtonStyleLightGreen", Translate("SS_LBL_SERVE"));
            cmdHomeTeamServer.SetBinding(FlatButton.CheckedProperty, new Binding("enable_interface_home_team_server_tick", converter: showHideConverter));
            cmdHomeTeamServer.Clicked += cmdHomeTeamServer_Clicked;
            selectionLayout.Children.Add(cmdHomeTeamServer);

            cmdHomeTeamRecieve = CreateFlatButton("SetSetupButtonStyleLightGreen", Translate("SS_LBL_RECIVE"));
            cmdHomeTeamRecieve.SetBinding(FlatButton.CheckedProperty, new Binding("enable_interface_home_team_receive_tick", converter: showHideConverter));
            cmdHomeTeamRecieve.Clicked += cmdHomeTeamRecieve_Clicked;
            selectionLayout.Children.Add(cmdHomeTeamRecieve);

            selectionLayout.Children.Add(CreateLabel(NamedSize.Default, Translate("SS_LBL_SIDE")));

            cmdHomeTeamSideA = CreateFlatButton("SetSetupButtonStyleLightBlue", Translate("SS_LBL_SIDEA"));
            cmdHomeTeamSideA.SetBinding(FlatButton.CheckedProperty, new Binding("enable_interface_home_team_SideA_tick", converter: showHideConverter));
            cmdHomeTeamSideA.Clicked += cmdHomeTeamSideA_Clicked;
            selectionLayout.Children.Add(cmdHomeTeamSideA);

            cmdHomeTeamSideB = CreateFlatButton("SetSetupButtonStyleLightBlue", Translate("SS_LBL_SIDEB"));
            cmdHomeTeamSideB.SetBinding(FlatButton.CheckedProperty, new Binding("enable_interface_home_team_SideB_tick", converter: showHideConverter));
            cmdHomeTeamSideB.Clicked += cmdHomeTeamSideB_Clicked;
            selectionLayout.Children.Add(cmdHomeTeamSideB);

            cmdSelectOk = CreateFlatButton("SetSetupButtonStyleLightGreen", Translate("MSG_OK"));
            cmdSelectOk.SetBinding(VisualElement.IsVisibleProperty, "enable_interface_send_recive_ok");
            cmdSelectOk.Clicked += cmdSelectOk_Clicked;
            selectionLayout.Children.Add(cmdSelectOk);
            mainLayout.Children.Add(selectionLayout);

            // Sign off
            var signOffLayout = CreateSection("enable_interface_selection2");
            signOffLayout.Children.Add(CreateLabel(NamedSize.Default, Translate("MSG_CONFIRM")));
            CmdMatchSignOff = CreateFlatButton("SetSetupButtonStyleLightGreen", Translate("MSG_SIGN_OFF"));
            CmdMatchSignOff.Clicked += CmdMatchSignOff_Clicked;
            signOffLayout.Children.Add(CmdMatchSignOff);
            mainLayout.Children.Add(signOffLayout);

            // Player selection
            var playerSelectLayout = CreateSection("enable_interface_selection3");
            var lblSelectPlayers = CreateLabel(NamedSize.Default, "Select Players");
            lblSelectPlayers.VerticalOptions = LayoutOptions.Start;
            playerSelectLayout.Children.Add(lblSelectPlayers);

            cmdHomePlayers = CreateFlatButton("SetSetupButtonStyleLightGreen", Translate("SS_LBL_HOME_PLAYERS"));
            cmdHomePlayers.Image = "ic_action_add_bench_blue.png";
            cmdHomePlayers.VerticalOptions = LayoutOptions.Start;
            cmdHomePlayers.SetBinding(VisualElement.IsVisibleProperty, "enable_interface_home_team_player_select");
            cmdHomePlayers.Clicked += cmdHomePlayers_Clicked;
            playerSelectLayout.Children.Add(cmdHomePlayers);

            cmdAwayPlayers = CreateFlatButton("SetSetupButtonStyleLightBlue", Translate("SS_LBL_VISITOR_PLAYERS"));
            cmdAwayPlayers.Image = "ic_action_add_bench_blue.png";
            cmdAwayPlayers.VerticalOptions = LayoutOptions.Start;
            cmdAwayPlayers.SetBinding(VisualElement.IsVisibleProperty, "enable_interface_away_team_player_select");
            cmdAwayPlayers.Clicked += cmdAwayPlayers_Clicked;
            playerSelectLayout.Children.Add(cmdAwayPlayers);
            mainLayout.Children.Add(playerSelectLayout);

            // Confirm set
            var confirmLayout = CreateSection("enable_interface_selection4");
            confirmLayout.Children.Add(CreateLabel(NamedSize.Default, "Confirm"));
            cmdConfirmSet = CreateFlatButton("SetSetupButtonStyleLightGreen", Translate("MSG_CONFIRM"));
            cmdConfirmSet.Clicked += cmdConfirmSet_Clicked;
            confirmLayout.Children.Add(cmdConfirmSet);
            mainLayout.Children.Add(confirmLayout);

            cmdUndo = CreateFlatButton("SetSetupButtonStyleLightRed", Translate("MSG_UNDO"));
            cmdUndo.SetBinding(VisualElement.IsVisibleProperty, "enable_interface_undo_button");
            cmdUndo.Clicked += cmdUndo_Clicked;
            mainLayout.Children.Add(cmdUndo);

            templateView.Content = mainLayout;
            Content = templateView;

            // Draw_Team finds the position buttons by name, as on a page built from XAML.
            Xamarin.Forms.Internals.INameScope scope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, scope);
            VolleyButton[] homePos = { HomePos1, HomePos2, HomePos3, HomePos4, HomePos5, HomePos6 };
            VolleyButton[] awayPos = { AwayPos1, AwayPos2, AwayPos3, AwayPos4, AwayPos5, AwayPos6 };
            for (int i = 0; i < 6; i++)
            {
                scope.RegisterName("HomePos" + (i + 1), homePos[i]);
                scope.RegisterName("AwayPos" + (i + 1), awayPos[i]);
            }
        }

        /// <summary>
        /// Checks the page's own dictionary first, which holds only ShowHideConverter, so styles
        /// and the control template come from Application.Current.Resources.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds a fresh TranslateExtension for each key and calls ProvideValue through
        /// IMarkupExtension with no service provider, casting the result to string.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// The font size is the platform's size for the given NamedSize on a Label, and the margin
        /// is zero.
        /// </summary>
        private static Label CreateLabel(NamedSize fontSize, string text)
        {
            return new Label
            {
                Margin = new Thickness(0),
                FontSize = Device.GetNamedSize(fontSize, typeof(Label)),
                Text = text
            };
        }

        /// <summary>
        /// The binding path resolves against the page's BindingContext, which the section inherits
        /// once the constructor sets it to im.
        /// </summary>
        private static StackLayout CreateSection(string visibilityPath)
        {
            var section = new StackLayout { VerticalOptions = LayoutOptions.StartAndExpand };
            section.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            return section;
        }

        /// <summary>
        /// TextColor is set as a local value, so black text wins over any text color the style
        /// sets.
        /// </summary>
        private FlatButton CreateFlatButton(string styleKey, string text)
        {
            return new FlatButton
            {
                Style = (Style)FindResource(styleKey),
                Text = text,
                TextColor = Color.Black
            };
        }

        /// <summary>
        /// Three auto-height rows and two equal star columns (50* each, half the width apiece) give
        /// the 3 × 2 layout of six court positions.
        /// </summary>
        private static Grid CreatePositionGrid()
        {
            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            return grid;
        }

        /// <summary>
        /// Buttons start hidden; Draw_Team makes them visible once it draws a team.
        /// </summary>
        private VolleyButton CreatePositionButton(string smallText, string styleKey)
        {
            var button = new VolleyButton
            {
                HeightRequest = 50,
                IsVisible = false
            };
            button.SetValue(VolleyButton.SanctionProperty, enums.enum_player_cards.None);
            // smallText is the Roman position label passed by InitializeComponent; the shirt
            // number goes in Text later.
            button.SetValue(VolleyButton.SmallTextProperty, smallText);
            button.Style = (Style)FindResource(styleKey);
            return button;
        }
    }
}
