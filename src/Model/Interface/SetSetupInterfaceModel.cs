/*
 * Drives the screen where a set is prepared: who won the toss, which team serves or receives,
 * which side each plays, and each team's players. Each user action writes its choice into the
 * match's current set and then calls Update_Interface, and the toss, serve and side actions then
 * save a setup snapshot so Action_Undo can step back to the previous one. Update_Interface clears
 * the enable flags, re-enables only the controls for the next open step, rewrites the labels and
 * finally raises interface_update_event. Property setters raise PropertyChanged so a bound view
 * follows each change.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using TelviRa.Helper;
using static TelviRa.Model.Enums.enums;

namespace TelviRa.Model.Interface
{
    public class SetSetupInterfaceModel : INotifyPropertyChanged
    {
        #region Declarations
        /// <summary>
        /// The only enable flag that starts false; Update_Interface turns it on once both lineups
        /// are confirmed and the set itself is not yet confirmed.
        /// </summary>
        private bool _enable_interface_start_set;
        /// <summary>
        /// Match being set up; every action reads and writes its current_set without a null check,
        /// so a null current_set makes the action throw.
        /// </summary>
        public MatchModel mm { get; }
        /// <summary>
        /// These flags start true, so until Update_Interface first runs every such control is
        /// enabled.
        /// </summary>
        private bool _enable_interface_home_team_won_toss_select = true;
        private bool _enable_interface_home_team_server_select = true;
        private bool _enable_interface_home_team_receive_select = true;
        private bool _enable_interface_home_team_side_a_select = true;
        private bool _enable_interface_home_team_side_b_select = true;
        private bool _enable_interface_away_team_won_toss_select = true;
        private bool _enable_interface_away_team_server_select = true;
        private bool _enable_interface_away_team_receive_select = true;
        private bool _enable_interface_away_team_side_a_select = true;
        private bool _enable_interface_away_team_side_b_select = true;
        private bool _enable_interface_home_team_players_select = true;
        private bool _enable_interface_away_team_players_select = true;
        private bool _enable_interface_confirm_button = true;
        private bool _enable_interface_undo_button = true;
        private string _form_title = "";
        private string _form_instructions = "";
        private string _home_team_name = "";
        private string _away_team_name = "";
        private string _full_home_team_name = "";
        private string _full_away_team_name = "";
        private string _home_team_side = "";
        private string _away_team_side = "";
        private string _home_team_serve_recieve = "";
        private string _away_team_serve_recieve = "";
        private string _current_set_title = "";
        #endregion
        #region "Constructors"
        public SetSetupInterfaceModel(MatchModel mm)
        {
            this.mm = mm;
        }
        #endregion
        #region "Functions"
        #region Getters and Setters
        #region Enable Actions
        /// <summary>
        /// Each enable setter stores the flag and raises PropertyChanged with its own name even
        /// when the value is unchanged, so every Update_Interface pass notifies all bound controls
        /// again.
        /// </summary>
        public bool enable_interface_start_set
        {
            get { return _enable_interface_start_set; }
            set
            {
                _enable_interface_start_set = value;
                OnPropertyChanged("enable_interface_start_set");
            }
        }
        public bool enable_interface_home_team_won_toss_select
        {
            get { return _enable_interface_home_team_won_toss_select; }
            set
            {
                _enable_interface_home_team_won_toss_select = value;
                OnPropertyChanged("enable_interface_home_team_won_toss_select");
            }
        }
        public bool enable_interface_home_team_server_select
        {
            get { return _enable_interface_home_team_server_select; }
            set
            {
                _enable_interface_home_team_server_select = value;
                OnPropertyChanged("enable_interface_home_team_server_select");
            }
        }
        public bool enable_interface_home_team_receive_select
        {
            get { return _enable_interface_home_team_receive_select; }
            set
            {
                _enable_interface_home_team_receive_select = value;
                OnPropertyChanged("enable_interface_home_team_receive_select");
            }
        }

        public bool enable_interface_home_team_side_a_select
        {
            get { return _enable_interface_home_team_side_a_select; }
            set
            {
                _enable_interface_home_team_side_a_select = value;
                OnPropertyChanged("enable_interface_home_team_side_a_select");
            }
        }

        public bool enable_interface_home_team_side_b_select
        {
            get { return _enable_interface_home_team_side_b_select; }
            set
            {
                _enable_interface_home_team_side_b_select = value;
                OnPropertyChanged("enable_interface_home_team_side_b_select");
            }
        }
        public bool enable_interface_away_team_won_toss_select
        {
            get { return _enable_interface_away_team_won_toss_select; }
            set
            {
                _enable_interface_away_team_won_toss_select = value;
                OnPropertyChanged("enable_interface_away_team_won_toss_select");
            }
        }
        public bool enable_interface_away_team_server_select
        {
            get { return _enable_interface_away_team_server_select; }
            set
            {
                _enable_interface_away_team_server_select = value;
                OnPropertyChanged("enable_interface_away_team_server_select");
            }
        }
        public bool enable_interface_away_team_receive_select
        {
            get { return _enable_interface_away_team_receive_select; }
            set
            {
                _enable_interface_away_team_receive_select = value;
                OnPropertyChanged("enable_interface_away_team_receive_select");
            }
        }

        public bool enable_interface_away_team_side_a_select
        {
            get { return _enable_interface_away_team_side_a_select; }
            set
            {
                _enable_interface_away_team_side_a_select = value;
                OnPropertyChanged("enable_interface_away_team_side_a_select");
            }
        }

        public bool enable_interface_away_team_side_b_select
        {
            get { return _enable_interface_away_team_side_b_select; }
            set
            {
                _enable_interface_away_team_side_b_select = value;
                OnPropertyChanged("enable_interface_away_team_side_b_select");
            }
        }
        public bool enable_interface_home_team_players_select
        {
            get { return _enable_interface_home_team_players_select; }
            set
            {
                _enable_interface_home_team_players_select = value;
                OnPropertyChanged("enable_interface_home_team_players_select");
            }
        }
        public bool enable_interface_away_team_players_select
        {
            get { return _enable_interface_away_team_players_select; }
            set
            {
                _enable_interface_away_team_players_select = value;
                OnPropertyChanged("enable_interface_away_team_players_select");
            }
        }
        public bool enable_interface_confirm_button
        {
            get { return _enable_interface_confirm_button; }
            set
            {
                _enable_interface_confirm_button = value;
                OnPropertyChanged("enable_interface_confirm_button");
            }
        }
        public bool enable_interface_undo_button
        {
            get { return _enable_interface_undo_button; }
            set
            {
                _enable_interface_undo_button = value;
                OnPropertyChanged("enable_interface_undo_button");
            }
        }
        #endregion
        #region Populate List
        /// <summary>
        /// Each read builds a fresh collection from the players' current flags, so later flag
        /// changes do not show in a collection already handed out.
        /// </summary>
        public ObservableCollection<PlayerModel> Available_home_team_players
        {
            get
            {
                // A player is offered only when available and not injured, banned for the match or
                // set, or already selected, ordered by shirt number; shirts 7, 2 and 9 with 9
                // selected give 2 then 7.
                return
                    new ObservableCollection<PlayerModel>
                    (
                        mm.home_team.players.
                        Where(n => !n.injured && !n.match_ban && !n.set_ban && n.available && !n.selected).
                        OrderBy(n => n.shirt_number)
                    )
                    ;
            }
        }
        public ObservableCollection<PlayerModel> Available_away_team_players
        {
            get
            {
                return
                    new ObservableCollection<PlayerModel>
                    (
                        mm.away_team.players.
                        Where(n => !n.injured && !n.match_ban && !n.set_ban && n.available && !n.selected).
                        OrderBy(n => n.shirt_number)
                    )
                    ;
            }
        }
        #endregion
        #region Get/Set Labels
        /// <summary>
        /// Label setters also notify on every write, and Update_Interface rewrites all of them on
        /// each pass.
        /// </summary>
        public string form_title
        {
            get { return _form_title; }
            set
            {
                _form_title = value;
                OnPropertyChanged("form_title");
            }
        }
        public string form_instructions
        {
            get { return _form_instructions; }
            set
            {
                _form_instructions = value;
                OnPropertyChanged("form_instructions");
            }
        }
        public string home_team_name
        {
            get { return _home_team_name; }
            set
            {
                _home_team_name = value;
                OnPropertyChanged("home_team_name");
            }
        }
        public string away_team_name
        {
            get { return _away_team_name; }
            set
            {
                _away_team_name = value;
                OnPropertyChanged("away_team_name");
            }
        }
        public string full_home_team_name
        {
            get { return _full_home_team_name; }
            set
            {
                _full_home_team_name = value;
                OnPropertyChanged("full_home_team_name");
            }
        }
        public string full_away_team_name
        {
            get { return _full_away_team_name; }
            set
            {
                _full_away_team_name = value;
                OnPropertyChanged("full_away_team_name");
            }
        }
        public string home_team_side
        {
            get { return _home_team_side; }
            set
            {
                _home_team_side = value;
                OnPropertyChanged("home_team_side");
            }
        }
        public string away_team_side
        {
            get { return _away_team_side; }
            set
            {
                _away_team_side = value;
                OnPropertyChanged("away_team_side");
            }
        }
        public string home_team_serve_recieve
        {
            get { return _home_team_serve_recieve; }
            set
            {
                _home_team_serve_recieve = value;
                OnPropertyChanged("home_team_serve_recieve");
            }
        }
        public string away_team_serve_recieve
        {
            get { return _away_team_serve_recieve; }
            set
            {
                _away_team_serve_recieve = value;
                OnPropertyChanged("away_team_serve_recieve");
            }
        }
        public string current_set_title
        {
            get { return _current_set_title; }
            set
            {
                _current_set_title = value;
                OnPropertyChanged("current_set_title");
            }
        }
        #endregion
        #endregion
        #region "Actions"
        /// <summary>
        /// Marks one team's lineup as confirmed and refreshes; no setup snapshot is saved, and once
        /// both teams are confirmed in the player step the refresh enables start set.
        /// </summary>
        public void Set_Home_Team_Players_Confirmed()
        {
            mm.current_set.home_team_players_confirmed = true;
            Update_Interface();
        }
        public void Set_Away_Team_Players_Confirmed()
        {
            mm.current_set.away_team_players_confirmed = true;
            Update_Interface();
        }
        /// <summary>
        /// Copies the lineup into the set by court position: index i gets the player at position i
        /// + 1, so with six players indices 0 to 5 hold positions 1 to 6. It neither refreshes the
        /// interface nor saves a snapshot before handing over to Action_Set_Confirmed.
        /// </summary>
        public void Set_Confirmed()
        {
            //Save Selected Player Orders
            for (int i = 0; i < mm.number_of_players; i++)
            {
                mm.current_set.home_team_players[i] = mm.Get_Team_Players_From_Pos(Home_Away.Home, i + 1);
                mm.current_set.away_team_players[i] = mm.Get_Team_Players_From_Pos(Home_Away.Away, i + 1);
            }
            //Send Remaining Actions
            mm.current_set.Action_Set_Confirmed();

        }
        /// <summary>
        /// Home serving also makes home the starting server; team_choose_serv records that home
        /// made the serve choice, which the refresh uses to ask the away team for a side. The
        /// snapshot is saved after the refresh.
        /// </summary>
        public void Set_Home_Team_Server()
        {
            mm.current_set.Set_Home_Team_Serve();
            mm.current_set.Set_Home_Team_Start_Server();
            mm.current_set.team_choose_serv = Home_Away.Home;
            Update_Interface();
            mm.current_set.Save_Setup_State();
        }
        /// <summary>
        /// Home choosing to receive makes the away team the starting server, while the choice
        /// itself is still credited to home.
        /// </summary>
        public void Set_Home_Team_Receive()
        {
            mm.current_set.Set_Home_Team_Receive();
            mm.current_set.Set_Away_Team_Start_Server();
            mm.current_set.team_choose_serv = Home_Away.Home;
            Update_Interface();
            mm.current_set.Save_Setup_State();
        }
        /// <summary>
        /// Records home's side and that home made the side choice, so the next refresh asks the
        /// away team whether it serves or receives.
        /// </summary>
        public void Set_Home_Team_SideA()
        {
            mm.current_set.Set_Home_Team_SideA();
            mm.current_set.team_choose_side = Home_Away.Home;
            Update_Interface();
            mm.current_set.Save_Setup_State();
        }
        public void Set_Home_Team_SideB()
        {
            mm.current_set.Set_Home_Team_SideB();
            mm.current_set.team_choose_side = Home_Away.Home;
            Update_Interface();
            mm.current_set.Save_Setup_State();
        }
        public void Set_Away_Team_Server()
        {
            mm.current_set.Set_Away_Team_Serve();
            mm.current_set.Set_Away_Team_Start_Server();
            mm.current_set.team_choose_serv = Home_Away.Away;
            Update_Interface();
            mm.current_set.Save_Setup_State();
        }
        /// <summary>
        /// Mirror of Set_Home_Team_Receive: away receives, home starts serving, and the choice is
        /// credited to away.
        /// </summary>
        public void Set_Away_Team_Receive()
        {
            mm.current_set.Set_Away_Team_Receive();
            mm.current_set.Set_Home_Team_Start_Server();
            mm.current_set.team_choose_serv = Home_Away.Away;
            Update_Interface();
            mm.current_set.Save_Setup_State();
        }
        public void Set_Away_Team_SideA()
        {
            mm.current_set.Set_Away_Team_SideA();
            mm.current_set.team_choose_side = Home_Away.Away;
            Update_Interface();
            mm.current_set.Save_Setup_State();
        }
        public void Set_Away_Team_SideB()
        {
            mm.current_set.Set_Away_Team_SideB();
            mm.current_set.team_choose_side = Home_Away.Away;
            Update_Interface();
            mm.current_set.Save_Setup_State();
        }
        #endregion
        #region "Enable/Disable Controls"
        /// <summary>
        /// These helpers only switch flags on; they rely on Disable_All having cleared everything
        /// first in Update_Interface.
        /// </summary>
        private void Enable_Home_Team_Server()
        {
            enable_interface_home_team_server_select = true;
            enable_interface_home_team_receive_select = true;
        }

        private void Enable_Away_Team_Server()
        {
            enable_interface_away_team_server_select = true;
            enable_interface_away_team_receive_select = true;
        }

        private void Enable_Home_Team_Side()
        {
            enable_interface_home_team_side_a_select = true;
            enable_interface_home_team_side_b_select = true;
        }

        private void Enable_Away_Team_Side()
        {
            enable_interface_away_team_side_a_select = true;
            enable_interface_away_team_side_b_select = true;
        }

        private void Enable_Confirm_Button()
        {
            enable_interface_confirm_button = true;
        }
        private void Enable_Home_Team_Player_Select()
        {
            enable_interface_home_team_players_select = true;
        }

        private void Enable_Away_Team_Player_Select()
        {
            enable_interface_away_team_players_select = true;
        }





        /// <summary>
        /// Turns off every enable flag except undo, which Update_Interface sets separately from
        /// set_confirmed.
        /// </summary>
        private void Disable_All()
        {
            enable_interface_start_set = false;
            enable_interface_home_team_won_toss_select = false;
            enable_interface_home_team_server_select = false;
            enable_interface_home_team_receive_select = false;
            enable_interface_home_team_side_a_select = false;
            enable_interface_home_team_side_b_select = false;
            enable_interface_away_team_won_toss_select = false;
            enable_interface_away_team_server_select = false;
            enable_interface_away_team_receive_select = false;
            enable_interface_away_team_side_a_select = false;
            enable_interface_away_team_side_b_select = false;
            enable_interface_home_team_players_select = false;
            enable_interface_away_team_players_select = false;
            enable_interface_confirm_button = false;
        }


        #endregion
        #region "Setup Steps"
        /// <summary>
        /// With no serve or side choice made yet, setting won_toss moves the next refresh from the
        /// toss step to the toss winner's choice.
        /// </summary>
        public void Set_Home_Team_Won_Toss()
        {
            mm.current_set.won_toss = Home_Away.Home;
            Update_Interface();
            mm.current_set.Save_Setup_State();
        }
        public void Set_Away_Team_Won_Toss()
        {
            mm.current_set.won_toss = Home_Away.Away;
            Update_Interface();
            mm.current_set.Save_Setup_State();
        }
        /// <summary>
        /// Steps back one setup snapshot. With a counter above 1 the newest file is deleted, so set
        /// id 0 with counter 3 removes setup_0_3.xml, and the snapshot for counter 2 replaces the
        /// set in set_model. With counter 1 nothing is deleted but counter 0 is still loaded. The
        /// path and counter are read from the current set before it is replaced, then the match is
        /// saved and the screen refreshed.
        /// </summary>
        public void Action_Undo()
        {
            if (mm.current_set.setup_counter > 1)
            {
                string setupfile = Path.Combine(mm.current_set.state_path, "setup_" + mm.current_set_id + "_" + mm.current_set.setup_counter + ".xml");
                if (File.Exists(setupfile))
                {
                    File.Delete(setupfile);
                }
            }
            mm.set_model[mm.current_set_id] = mm.Load_Setup_Set(mm.current_set.state_path, mm.current_set.setup_counter - 1);
            mm.Save("", true, "", null, true);
            Update_Interface();
        }
        /// <summary>
        /// Clears the toss-based choices only for set id 4, which the title shows as Set 5, and
        /// only once per set because of has_5th_set_reset. won_toss is left as it is, so a later
        /// refresh resumes at the toss winner's choice, and action_counter restarts at 0; this
        /// method does not refresh the interface itself.
        /// </summary>
        public void Reset_Setup_for_5th_Set()
        {
            if (mm.current_set_id == 4)
            {
                if (!mm.current_set.has_5th_set_reset)
                {
                    mm.current_set.has_5th_set_reset = true;
                    mm.current_set.team_a = Home_Away.None;
                    mm.current_set.team_b = Home_Away.None;
                    mm.current_set.home_team_side = Team_Side.None;
                    mm.current_set.away_team_side = Team_Side.None;
                    mm.current_set.home_team_server_receive = Server_Receive.None;
                    mm.current_set.away_team_server_receive = Server_Receive.None;
                    mm.current_set.team_choose_serv = Home_Away.None;
                    mm.current_set.team_choose_side = Home_Away.None;
                    mm.current_set.team_start_serve = Home_Away.None;
                    mm.current_set.team_current_serve = Home_Away.None;
                    mm.current_set.home_team_players_confirmed = false;
                    mm.current_set.away_team_players_confirmed = false;
                    mm.current_set.action_counter = 0;
                }
            }
        }
        #endregion
        #region "Update Interface"
        /// <summary>
        /// Rebuilds every label and enable flag from the current set, choosing one setup step from
        /// won_toss, team_choose_serv and team_choose_side, so it can be called after any change or
        /// after an undo.
        /// </summary>
        public void Update_Interface()
        {
            //Set Headers
            home_team_name = mm.home_team.name;
            away_team_name = mm.away_team.name;
            // The full names carry a line break so the caption shows above the team name.
            full_home_team_name = "Home Team: \r\n" + mm.home_team.name;
            full_away_team_name = "Away Team:\r\n " + mm.away_team.name;
            // Default instructions for the toss step, overwritten by later steps. Any side other
            // than A, including None before a side is chosen, labels home as Team B, and any value
            // other than Serve labels home as Receive.
            form_instructions = "Select the team that won the toss";
            //set Sides
            if (mm.current_set.home_team_side == Team_Side.A)
            {
                home_team_side = "Team A";
                away_team_side = "Team B";
            }
            else
            {
                home_team_side = "Team B";
                away_team_side = "Team A";
            }
            if (mm.current_set.home_team_server_receive == Server_Receive.Serve)
            {
                home_team_serve_recieve = "Server";
                away_team_serve_recieve = "Receive ";
            }
            else
            {
                home_team_serve_recieve = "Receive";
                away_team_serve_recieve = "Server";
            }
            current_set_title = "Set " + (mm.current_set_id + 1);
            // Everything goes off first, so only the controls switched on below for the current
            // step end up enabled.
            Disable_All();
            // Toss step: no winner yet, so both toss buttons are offered.
            if (mm.current_set.won_toss == Home_Away.None)
            {
                enable_interface_home_team_won_toss_select = true;
                enable_interface_away_team_won_toss_select = true;
                form_title = "Who Won Toss?";
            }
            else if (mm.current_set.team_choose_serv == Home_Away.None && mm.current_set.team_choose_side == Home_Away.None)
            {
                // Choice step: the toss is decided but nothing is chosen, so the winner may pick
                // serve or receive, or a side.
                if (mm.current_set.won_toss == Home_Away.Home)
                {
                    form_title = "Home Team Choose Side or Server";
                    form_instructions = "Select if the home team " + mm.home_team.name + " chose to server, receive or what side to play";
                    Enable_Home_Team_Server();
                    Enable_Home_Team_Side();
                }
                else
                {
                    form_title = "Away Team Choose Side or Server";
                    form_instructions = "Select if the away team " + mm.away_team.name + " chose to server, receive or what side to play";
                    Enable_Away_Team_Server();
                    Enable_Away_Team_Side();
                }
            }
            else if (mm.current_set.team_choose_serv != Home_Away.None && mm.current_set.team_choose_side == Home_Away.None)
            {
                // Serve was chosen first, so the team that did not make that choice picks the
                // side; when home chose to receive, away picks a side.
                if (mm.current_set.team_choose_serv == Home_Away.Home)
                {
                    form_title = "Away Team Choose Side";
                    form_instructions = "Select if the away team " + mm.away_team.name + " chose to play side a or b";
                    Enable_Away_Team_Side();
                }
                else if (mm.current_set.team_choose_serv == Home_Away.Away)
                {
                    form_title = "Home Team Choose Side";
                    form_instructions = "Select if the home team " + mm.home_team.name + " chose to play side a or b";
                    Enable_Home_Team_Side();
                }
            }
            else if (mm.current_set.team_choose_serv == Home_Away.None && mm.current_set.team_choose_side != Home_Away.None)
            {
                // Side was chosen first, so the other team picks serve or receive.
                if (mm.current_set.team_choose_side == Home_Away.Home)
                {
                    form_title = "Away Team Choose Server";
                    form_instructions = "Select if the away team " + mm.away_team.name + " chose to server or receive";
                    Enable_Away_Team_Server();
                }
                else if (mm.current_set.team_choose_side == Home_Away.Away)
                {
                    form_title = "Home Team Choose Server";
                    form_instructions = "Select if the home team " + mm.home_team.name + " chose to server or receive";
                    Enable_Home_Team_Server();
                }
            }
            else
            {
                // Player step: both choices are made. Each team's selector stays open until its
                // lineup is confirmed, and start set opens only when both are confirmed and the
                // set is not.
                form_title = "Select players";
                form_instructions= "Select players for each of the teams.";
                if (mm.current_set.home_team_players_confirmed == false)
                {
                    Enable_Home_Team_Player_Select();
                }
                if (mm.current_set.away_team_players_confirmed == false)
                {
                    Enable_Away_Team_Player_Select();
                }
                if (mm.current_set.home_team_players_confirmed == true && mm.current_set.away_team_players_confirmed == true && mm.current_set.set_confirmed == false)
                {
                    enable_interface_start_set = true;
                }
            }
            // Undo stays available in every step until the set is confirmed.
            if (mm.current_set.set_confirmed == true)
            {
                enable_interface_undo_button = false;
            }
            else
            {
                enable_interface_undo_button = true;
            }
            // Raised last, after every property above is written, so subscribers see the finished
            // state.
            on_Interface_Update_EventHandler();

        }
        /// <summary>
        /// Clearing selected returns each player to the Available lists, subject to the other
        /// flags; this raises no change notification and does not refresh the interface.
        /// </summary>
        public void Clear_Player_Selections()
        {
            foreach (PlayerModel player in mm.home_team.players)
            {
                player.selected = false;
            }
            foreach (PlayerModel player in mm.away_team.players)
            {
                player.selected = false;
            }
        }
        #endregion

        #region "Action Handlers"
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler changed = PropertyChanged;
            if (changed != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Notification carrying only the sender, raised once at the end of each Update_Interface
        /// call.
        /// </summary>
        public delegate void Interface_Update_EventHandler(object sender);
        public event Interface_Update_EventHandler interface_update_event;
        private void on_Interface_Update_EventHandler()
        {
            if (interface_update_event != null)
            {
                interface_update_event(this);
            }
        }
        #endregion


        #endregion

    }
}
