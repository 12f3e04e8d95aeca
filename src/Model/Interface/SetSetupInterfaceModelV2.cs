/*
 * Adapts a MatchModel for the set-setup screen by moving the current set's setup_state through
 * player count, the toss choice of side and server, signoff, player selection and confirmation.
 * Each action method writes choices into mm.current_set, changes setup_state, and then usually
 * calls Update_Interface. That method fills the text fields, turns every control off through
 * Disable_All, turns back on the controls for the current state, saves the setup state and raises
 * interface_update_event. Property setters raise PropertyChanged, and five of the enable_ setters
 * also raise interface_update_event. The set with index 4, and the set with index 2 in mini or
 * reserves format, repeat the toss; Reset_Setup_for_5th_Set prepares them once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using static TelviRa.Model.Enums.enums;

namespace TelviRa.Model.Interface
{
    /// <summary>
    /// Holds no setup state of its own except display strings and enable flags. Every setup
    /// decision is read from and written to mm.current_set, so several instances on the same
    /// MatchModel see the same state.
    /// </summary>
    class SetSetupInterfaceModelV2 : INotifyPropertyChanged
    {
        /* 
         *  This class is the model View to interface TelviRa ViewModels (Game Setup). 
         *  Directly Communicates with the TelviRa Model.
         * 
         *  */

        #region Events

        // Create a template for the event hander.
        public delegate void Interface_Update_EventHandler(object sender);

        // Create an event hander for the class
        public event Interface_Update_EventHandler interface_update_event;
        /// <summary>
        /// Passes this as the sender and does nothing when no handler is attached. Update_Interface
        /// raises it directly, and so do the setters of enable_interface_start_set and selection1
        /// to selection3. One refresh can therefore reach subscribers several times.
        /// </summary>
        private void on_Interface_Update_EventHandler()
        {
            // Notify every attached function.
            if (interface_update_event != null)
                interface_update_event(this);
        }

        #endregion

        #region store objects
         
        /// <summary>
        /// Set once by the constructor. Every method works on this model's current_set, home_team
        /// and away_team.
        /// </summary>
        public MatchModel mm { get; }

        #endregion

        #region Interface Strings
        /* Form Interface Strings 
         * 
         * */

        private string _form_title = "";
        /// <summary>
        /// These text fields stay empty until Update_Interface copies team names, the set title and
        /// the instructions into them.
        /// </summary>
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

        /// <summary>
        /// Start values before the first Disable_All: start_set and the serve/receive OK button
        /// begin off, and the other flags begin on.
        /// </summary>
        private bool _enable_interface_start_set = false;
        private bool _enable_interface_selection1 = true;
        private bool _enable_interface_selection2 = true;
        private bool _enable_interface_selection3 = true;
        private bool _enable_interface_send_recive_ok = false;
        private bool _enable_interface_selection4 = true;
        /// <summary>
        /// The tick fields hold the image name "ic_white_tick" when a choice is marked and an empty
        /// string when it is not. They are strings and not bools so a view can bind them as an
        /// image source.
        /// </summary>
        private string _enable_interface_home_team_server_tick = "";
        private bool _enable_interface_noplayers = false;
        private string _enable_interface_home_team_receive_tick = "";
        private string _enable_interface_home_team_SideA_tick = "";
        private string _enable_interface_home_team_SideB_tick = "";
        private bool _enable_interface_home_team_player_select = true;
        private bool _enable_interface_away_team_player_select = true;
        private bool _enable_interface_undo_button = true;

        /* 
         *  constructor
         * 
         * */

        public SetSetupInterfaceModelV2(MatchModel mm)
        {
            this.mm = mm;

            // On the first set in Lite mode the toss is decided here: home serves and takes side
            // A. The state is set to player_count first, so any refresh those two calls start
            // shows the player-count controls and not the toss screen.
            if (this.mm.current_set_id == 0 && this.mm.IsLite)
            {
                this.mm.current_set.setup_state = set_setup_state.player_count;
                // do lite layout
                Action_Home_Team_Server();
                Action_Home_Team_SideA();
                // The state goes straight to signoff without a refresh here. The caller sees the
                // new state on its next Update_Interface.
                this.mm.current_set.setup_state = set_setup_state.signoff;
            }
            else
            {
                // screen setup action
                setup_Screen();
            }
            // 5th set reset
            Reset_Setup_for_5th_Set();




        }



        /// <summary>
        /// Picks the first setup state for the current set. In non-Lite mode, a toss set (index 0
        /// or 4, or index 2 in mini or reserves) moves from None to side_server and keeps any other
        /// state. A non-Lite set without a toss moves from None to player_select. Lite mode always
        /// ends at Confirm with undo off. Example: non-Lite set index 1 in state None becomes
        /// player_select, but the same set already at Confirm stays at Confirm.
        /// </summary>
        private void setup_Screen()
        {
            if (!mm.IsLite)
            {
                // The return keeps toss sets out of the None to player_select branch below.
                // Without it, a set that needs a toss would skip the side and server screen.
                if (mm.current_set_id == 0 
                    || mm.current_set_id == 4 
                    || (mm.match_format == match_format.mini && mm.current_set_id == 2) 
                    || (mm.match_format == match_format.reserves && mm.current_set_id == 2))
                {
                    if (mm.current_set.setup_state == set_setup_state.None)
                    {
                        mm.current_set.setup_state = set_setup_state.side_server;
                    }
                    return;
                }
            }

            // The state is checked for None, so a set restored with a later state is not sent back
            // to the start.
            if (mm.current_set.setup_state == set_setup_state.None && !mm.IsLite)
            {
                mm.current_set.setup_state = set_setup_state.player_select;
                return;
            }
            
            if (mm.IsLite)
            {
                mm.current_set.setup_state = set_setup_state.Confirm;
                enable_interface_undo_button = false;
            }

        }


        /// <summary>
        /// Resets the state to None before setup_Screen, so setup_Screen treats the set as new and
        /// picks its opening state again. Both lineup arrays are dropped and rebuilt through
        /// init_home_team and init_away_team, so any earlier lineup for this set is discarded. The
        /// refresh passes true, so a set that lands in side_server also loses its toss choices.
        /// </summary>
        public void Set_No_ofPlayers(int player_count)
        {
            mm.number_of_players = player_count;
            mm.current_set.setup_state = set_setup_state.None;
            mm.current_set.home_team_players = null;
            mm.current_set.away_team_players = null;
            mm.current_set.init_home_team();
            mm.current_set.init_away_team();
            setup_Screen();
            Reset_Setup_for_5th_Set();
            Update_Interface(true);
        }

        /// <summary>
        /// Gives a position to one home player, with the rule of at most one player per position.
        /// Any player already at pos is taken off court (position 0) and unselected, then pm gets
        /// pos. If pm already held pos, it is reset and set back, and it ends with selected false.
        /// The old position of pm is simply overwritten.
        /// </summary>
        public void Set_Home_Team_Player_Pos(PlayerModel pm, int pos)
        {
            // First rest any home team players that are in the same position
            IEnumerable<PlayerModel> posfilter = from n in mm.home_team.players
                                                 where n.position == pos
                                                 select n;
            foreach (PlayerModel p in posfilter)
            {
                p.position = 0;
                p.selected = false;
            }
            // Set Position
            pm.position = pos;

        }

        /// <summary>
        /// Takes every home player off court: position 0 and selected false.
        /// </summary>
        public void Clear_All_Home_Team_Player_Pos()
        {
            IEnumerable<PlayerModel> posfilter = from n in mm.home_team.players
                                                 select n;
            foreach (PlayerModel p in posfilter)
            {
                p.position = 0;
                p.selected = false;
            }
        }

        /// <summary>
        /// Same reset for the away team: every player gets position 0 and selected false.
        /// </summary>
        public void Clear_All_Away_Team_Player_Pos()
        {
            IEnumerable<PlayerModel> posfilter = from n in mm.away_team.players
                                                 select n;
            foreach (PlayerModel p in posfilter)
            {
                p.position = 0;
                p.selected = false;
            }

        }

        /// <summary>
        /// Returns the first home player at pos, or null if no player has it. A pos of 0 returns
        /// any player who is off court.
        /// </summary>
        public PlayerModel selected_home_team_players_from_pos(int pos)
        {
            return mm.home_team.players.Where(n => n.position == pos).FirstOrDefault();
        }



        /// <summary>
        /// Counts home players with a position above 0 and compares the count with
        /// mm.number_of_players. The match must be exact. Example: with number_of_players 6, six
        /// placed players give true and seven give false.
        /// </summary>
        public Boolean home_team_full()
        {
            if (mm.home_team.players.Where(n => n.position > 0).Count() == mm.number_of_players)
                return true;
            else 
                return false;
        }

        /// <summary>
        /// Same exact count as home_team_full, but for the away team's placed players.
        /// </summary>
        public Boolean away_team_full()
        {
            var on_court = mm.away_team.players.Where(n => n.position > 0).Count();
            if (on_court == mm.number_of_players)
                return true;
            else
                return false;
        }


        /// <summary>
        /// Away counterpart of Set_Home_Team_Player_Pos: it clears and unselects whoever holds pos,
        /// then assigns pm to it.
        /// </summary>
        public void Set_Away_Team_Player_Pos(PlayerModel pm, int pos)
        {
            // First rest any away team players that are in the same position
            IEnumerable<PlayerModel> posfilter = from n in mm.away_team.players
                                                 where n.position == pos
                                                 select n;
            foreach (PlayerModel p in posfilter)
            {
                p.position = 0;
                p.selected = false;
            }
            // Set Position
            pm.position = pos;

        }

        /// <summary>
        /// Returns the first away player at pos, or null if no player has it.
        /// </summary>
        public PlayerModel selected_away_team_players_from_pos(int pos)
        {
            return mm.away_team.players.Where(n => n.position == pos).FirstOrDefault();
        }


        /*
         * Properites to return collections to objects 
         * Cant bind to just to IEnumerable so have to use an observable Collection.
         * 
         *  */

        public ObservableCollection<PlayerModel> selected_home_team_players
        {
            // Builds a new collection on every read, so it is a snapshot. A bound view sees
            // changes only when it reads the property again, because no PropertyChanged is raised
            // for it here. The filter keeps players whose available flag equals their selected
            // flag.
            get
            {
                return new ObservableCollection<PlayerModel>(
                    from n in mm.home_team.players
                    where n.available == n.selected
                    select n);
            }
        }

        public ObservableCollection<PlayerModel> selected_away_team_players
        {
            // Snapshot of every available away player, whatever their selected flag.
            get
            {
                return new ObservableCollection<PlayerModel>(
                    from n in mm.away_team.players
                    where n.available == true
                    select n);
            }
        }

        public ObservableCollection<PlayerModel> Available_home_team_players
        {
            // Snapshot of home players who are available and not yet selected, in ascending
            // shirt_number order. The single & on two bools gives the same result as &&.
            get
            {
                return new ObservableCollection<PlayerModel>(
                    from n in mm.home_team.players
                    where (n.available == true & n.selected == false)
                    orderby n.shirt_number ascending
                    select n
                );
            }
        }

        public ObservableCollection<PlayerModel> Available_away_team_players
        {
            // Away version of the pick list: players who are available and not yet selected, in
            // ascending shirt_number order.
            get
            {
                return new ObservableCollection<PlayerModel>(
                    from n in mm.away_team.players
                    where (n.available == true & n.selected == false)
                    orderby n.shirt_number ascending
                    select n
                );
            }
        }



        /* Interface methods for binding */

        public string form_title
        {
            get
            {
                {
                    return _form_title;
                }
            }
            set
            {
                _form_title = value;
                // The name passed matches the property name, so bindings refresh. A new
                // notification is raised even when the value has not changed.
                OnPropertyChanged("form_title");
            }
        }

        public string form_instructions
        {
            get
            {
                return _form_instructions;
            }
            set
            {
                _form_instructions = value;
                OnPropertyChanged("form_instructions");
            }
        }


        public string home_team_name
        {
            get
            {
                return _home_team_name;
            }
            set
            {
                _home_team_name = value;
                OnPropertyChanged("home_team_name");
            }
        }

        public string away_team_name
        {
            get
            {
                return _away_team_name;
            }
            set
            {
                _away_team_name = value;
                OnPropertyChanged("away_team_name");
            }
        }

        public string full_home_team_name
        {
            get
            {
                return _full_home_team_name;
            }
            set
            {
                _full_home_team_name = value;
                OnPropertyChanged("full_home_team_name");
            }
        }

        public string full_away_team_name
        {
            get
            {
                return _full_away_team_name;
            }
            set
            {
                _full_away_team_name = value;
                OnPropertyChanged("full_away_team_name");
            }
        }

        public string home_team_side
        {
            get
            {
                return _home_team_side;
            }
            set
            {
                _home_team_side = value;
                OnPropertyChanged("home_team_side");
            }
        }

        public string away_team_side
        {
            get
            {
                return _away_team_side;
            }
            set
            {
                _away_team_side = value;
                OnPropertyChanged("away_team_side");
            }
        }

        public string home_team_serve_recieve
        {
            get
            {
                return _home_team_serve_recieve;
            }
            set
            {
                _home_team_serve_recieve = value;
                OnPropertyChanged("home_team_serve_recieve");
            }
        }

        

        public string away_team_serve_recieve
        {
            get
            {
                return _away_team_serve_recieve;
            }
            set
            {
                _away_team_serve_recieve = value;
                OnPropertyChanged("away_team_serve_recieve");
            }
        }

        

        public string current_set_title
        {
            get
            {
                return _current_set_title;
            }
            set
            {
                _current_set_title = value;
                OnPropertyChanged("current_set_title");
            }
        }

        public bool enable_interface_start_set
        {
            get
            {
                return _enable_interface_start_set;
            }
            set
            {
                _enable_interface_start_set = value;
                OnPropertyChanged("enable_interface_start_set");
                // Unlike most flags, this setter also raises interface_update_event, as do
                // selection1 to selection3.
                on_Interface_Update_EventHandler();
            }
        }

        public bool enable_interface_selection1
        {
            get
            {
                return _enable_interface_selection1;
            }
            set
            {
                _enable_interface_selection1 = value;
                OnPropertyChanged("enable_interface_selection1");
                on_Interface_Update_EventHandler();
            }
        }

        public bool enable_interface_selection2
        {
            get
            {
                return _enable_interface_selection2;
            }
            set
            {
                _enable_interface_selection2 = value;
                OnPropertyChanged("enable_interface_selection2");
                on_Interface_Update_EventHandler();
            }
        }

        public bool enable_interface_selection3
        {
            get
            {
                return _enable_interface_selection3;
            }
            set
            {
                _enable_interface_selection3 = value;
                OnPropertyChanged("enable_interface_selection3");
                on_Interface_Update_EventHandler();
            }
        }
        public bool enable_interface_send_recive_ok
        {
            get
            {
                return _enable_interface_send_recive_ok;
            }
            set
            {
                _enable_interface_send_recive_ok = value;
                // Raises only PropertyChanged, not interface_update_event, so subscribers to that
                // event are not told when the OK button changes.
                OnPropertyChanged("enable_interface_send_recive_ok");
            }
        }

        public bool enable_interface_selection4
        {
            get
            {
                return _enable_interface_selection4;
            }
            set
            {
                _enable_interface_selection4 = value;
                OnPropertyChanged("enable_interface_selection4");
            }
        }

        public string enable_interface_home_team_server_tick
        {
            get
            {
                return _enable_interface_home_team_server_tick;
            }
            set
            {
                _enable_interface_home_team_server_tick = value;
                OnPropertyChanged("enable_interface_home_team_server_tick");
            }
        }
        public bool enable_interface_noplayers
        {
            get
            {
                return _enable_interface_noplayers;
            }
            set
            {
                _enable_interface_noplayers = value;
                OnPropertyChanged("enable_interface_noplayers");
            }
        }
        public string enable_interface_home_team_receive_tick
        {
            get
            {
                return _enable_interface_home_team_receive_tick;
            }
            set
            {
                _enable_interface_home_team_receive_tick = value;
                OnPropertyChanged("enable_interface_home_team_receive_tick");
            }
        }
        public string enable_interface_home_team_SideA_tick
        {
            get
            {
                return _enable_interface_home_team_SideA_tick;
            }
            set
            {
                _enable_interface_home_team_SideA_tick = value;
                OnPropertyChanged("enable_interface_home_team_SideA_tick");
            }
        }
        public string enable_interface_home_team_SideB_tick
        {
            get
            {
                return _enable_interface_home_team_SideB_tick;
            }
            set
            {
                _enable_interface_home_team_SideB_tick = value;
                OnPropertyChanged("enable_interface_home_team_SideB_tick");
            }
        }
        public bool enable_interface_home_team_player_select
        {
            get
            {
                return _enable_interface_home_team_player_select;
            }
            set
            {
                _enable_interface_home_team_player_select = value;
                OnPropertyChanged("enable_interface_home_team_player_select");
            }
        }
        public bool enable_interface_away_team_player_select
        {
            get
            {
                return _enable_interface_away_team_player_select;
            }
            set
            {
                _enable_interface_away_team_player_select = value;
                OnPropertyChanged("enable_interface_away_team_player_select");
            }
        }

        public bool enable_interface_undo_button
        {
            get
            {
                return _enable_interface_undo_button;
            }
            set
            {
                _enable_interface_undo_button = value;
                OnPropertyChanged("enable_interface_undo_button");
            }
        }

        // Triggers when the PropertyChanged function is called for ref the properties
        public event PropertyChangedEventHandler PropertyChanged;

        // Reference when called.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local before the null test. With no subscribers the call
            // does nothing.
            var handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        /*
         * Action events for setup.
         */
        public void Action_Home_Team_Server()
        {
            // Records that home serves, that home is the starting server, and that home made the
            // serve choice. Then it marks the server tick and clears the receive tick. The
            // completeness check turns the OK button on and refreshes without clearing once a side
            // is also chosen.
            mm.current_set.Set_Home_Team_Serve();
            mm.current_set.Set_Home_Team_Start_Server();
            mm.current_set.team_choose_serv = Home_Away.Home;

            Set_Select_Home_Team_Server();
            Check_Team_Side_Server_Complete();
        }
        public void Action_Home_Team_Receive()
        {
            // Choosing to receive makes the away team the starting server. team_choose_serv is
            // still Home, because home made the choice.
            mm.current_set.Set_Home_Team_Receive();
            mm.current_set.Set_Away_Team_Start_Server();
            mm.current_set.team_choose_serv = Home_Away.Home;

            Set_Select_Home_Team_Receive();
            Check_Team_Side_Server_Complete();
        }

        public void Action_Home_Team_SideA()
        {
            // Records side A for home and that home chose the side. Then it sets the ticks and
            // runs the same completeness check as the serve actions.
            mm.current_set.Set_Home_Team_SideA();
            mm.current_set.team_choose_side = Home_Away.Home;

            Set_Select_Home_Team_SideA();
            Check_Team_Side_Server_Complete();
        }
        public void Action_Home_Team_SideB()
        {
            // Same as Action_Home_Team_SideA, but for side B. The ticks are swapped so only one
            // side shows as chosen.
            mm.current_set.Set_Home_Team_SideB();
            mm.current_set.team_choose_side = Home_Away.Home;

            Set_Select_Home_Team_SideB();
            Check_Team_Side_Server_Complete();
        }

        /// <summary>
        /// After signoff, Lite goes straight to Confirm and non-Lite goes to lineup selection.
        /// Update_Interface(true) clears toss choices only in side_server, so the recorded toss
        /// stays.
        /// </summary>
        public void Action_Match_Signed_Off()
        {
            //Move On
            if (mm.IsLite)
            {
                mm.current_set.setup_state = set_setup_state.Confirm;
            }
            else
            {
                mm.current_set.setup_state = set_setup_state.player_select;
            }
            Update_Interface(true);
        }

        public void Action_Team_Players_Confirmed()
        {
            // Both teams must be confirmed before the state moves to Confirm. If only one is
            // confirmed, the refresh still runs so that team's panel is turned off.
            if (mm.current_set.home_team_players_confirmed && mm.current_set.away_team_players_confirmed)
            {
                // All complete so move on.
                mm.current_set.setup_state = set_setup_state.Confirm;
            }
            Update_Interface(true);
        }

        public Boolean Match_SignedOff()
        {
            return mm.Match_SignedOff();
        }


        /// <summary>
        /// Marks the match as started. In non-Lite mode it copies each team's players, by positions
        /// 1 to number_of_players+2, into the set's lineup arrays at index count. Only the first
        /// six record a start_position for this set index. Example: with 6 players, positions 1 to
        /// 8 are copied, positions 1 to 6 get start_position 1 to 6, and positions 7 and 8 get
        /// none. The set's own Action_Set_Confirmed runs last, after the lineups are filled.
        /// </summary>
        public void Set_Confirmed()
        {
            mm.match_stared = true;
            if (!mm.IsLite)
            {
                for (int count = 0; count < mm.number_of_players + 2; count++)
                {
                    // Create Player Start Point
                    PlayerModel pr = mm.Get_Team_Players_From_Pos(Home_Away.Home, count + 1);
                    mm.current_set.home_team_players[count] = pr;
                    if (count < 6)
                        pr.start_position[mm.current_set_id] = count + 1;


                    pr = mm.Get_Team_Players_From_Pos(Home_Away.Away, count + 1);
                    mm.current_set.away_team_players[count] = pr;
                    if (count < 6)
                        pr.start_position[mm.current_set_id] = count + 1;

                }
            }

            mm.current_set.Action_Set_Confirmed();
        }

        /// <summary>
        /// Turns off the main step controls, undo and the player-count control before each refresh
        /// turns some back on. The OK button, the player-select flags and the ticks are not touched
        /// here; Update_Interface and the action methods set them.
        /// </summary>
        private void Disable_All()
        {
            enable_interface_start_set = false;
            enable_interface_selection1 = false;
            enable_interface_selection2 = false;
            enable_interface_selection3 = false;
            enable_interface_selection4 = false;
            enable_interface_undo_button = false;
            enable_interface_noplayers = false;
        }

        /// <summary>
        /// Moves back one step from the current state. Signoff returns to side_server, clears the
        /// signoff and the toss, and on the first set also sets match_stared back to false. In
        /// player_select, any confirmation is undone first and the state stays. Otherwise the first
        /// set goes back to signoff, a toss set goes back to side_server, and other sets stay.
        /// Confirm returns to player_select with both confirmations cleared. side_server has no
        /// earlier step.
        /// </summary>
        public void Action_Undo()
        {

            switch (mm.current_set.setup_state)
            {
                case set_setup_state.signoff:
                    // Go back to the first screen
                    if (mm.current_set_id == 0)
                    {
                        mm.match_stared = false;
                    }
                    mm.Clear_Match_Signoff();
                    Clear_Team_Side_Server();
                    mm.current_set.setup_state = set_setup_state.side_server;
                    break;
                case set_setup_state.player_select:
                    // Now if the players have been confirmed then that needs to go back to player select
                    if (mm.current_set.home_team_players_confirmed || mm.current_set.away_team_players_confirmed)
                    {
                        // Both flags are cleared even if only one team was confirmed. The break
                        // keeps the state at player_select, so undo removes confirmations before
                        // it leaves the screen.
                        mm.current_set.home_team_players_confirmed = false;
                        mm.current_set.away_team_players_confirmed = false;
                        break;
                    }
                    // Team players are not confirmed and they are the ssame as set 1 so send back to match signoff
                    if (mm.current_set_id == 0)
                    {
                        // Go back to the first screen
                        mm.current_set.setup_state = set_setup_state.signoff;
                        break;
                    }
                    // Toss sets have no signoff step, because Server_Recive_OK_Click sends them
                    // straight to player_select. Undo goes back to the toss screen.
                    if (mm.current_set_id == 4 || (mm.match_format == match_format.mini && mm.current_set_id == 2) || (mm.match_format == match_format.reserves && mm.current_set_id == 2))
                    {
                        // Go back to the first screen
                        mm.current_set.setup_state = set_setup_state.side_server;
                        break;
                    }
                    break;
                case set_setup_state.Confirm:
                    // On the Confirm set you need to set the player confirms to false
                    // Go back to the first screen
                    mm.current_set.home_team_players_confirmed = false;
                    mm.current_set.away_team_players_confirmed = false;
                    mm.current_set.setup_state = set_setup_state.player_select;
                    break;
                case set_setup_state.side_server:
                    // Set must be complete
                    break;
                default:
                    Console.WriteLine("Default case");
                    break;
            }
            // The state is saved before the refresh. Update_Interface then saves it again after
            // updating the controls.
            mm.current_set.Save_Setup_State();


            Update_Interface(true);
        }

        /// <summary>
        /// Saves the current set's setup state without changing state or refreshing the interface.
        /// </summary>
        public void save_state_test()
        {
            mm.current_set.Save_Setup_State();
        }

        /// <summary>
        /// Prepares a toss set once: index 4 outside Lite, or index 2 in mini or reserves in any
        /// mode. It clears team slots, sides, serve and receive, who chose, starting and current
        /// server, both confirmations and action_counter, then sets side_server. has_5th_set_reset
        /// stops later calls, from the constructor or Set_No_ofPlayers, from wiping choices already
        /// made.
        /// </summary>
        public void Reset_Setup_for_5th_Set()
        {
            if ((!mm.IsLite && mm.current_set_id == 4 && mm.current_set.has_5th_set_reset == false) || 
                (mm.current_set_id == 2 && mm.match_format == match_format.mini && mm.current_set.has_5th_set_reset == false) ||
                (mm.current_set_id == 2 && mm.match_format == match_format.reserves && mm.current_set.has_5th_set_reset == false))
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
                mm.current_set.setup_state = set_setup_state.side_server;
            }
        }

        /// <summary>
        /// Rebuilds every bound value from the model. The full names put a label and a CRLF before
        /// the team name, and the title is 1-based: current_set_id 4 shows "Set 5". The instruction
        /// text is the toss prompt in every state. After Disable_All, each state turns on its own
        /// controls. clearInterface matters only in side_server, where it wipes the toss choices
        /// and ticks.
        /// </summary>
        public void Update_Interface(Boolean clearInterface)
        {
            home_team_name = mm.home_team.name;
            away_team_name = mm.away_team.name;
            full_home_team_name = "Home Team: \r\n" + mm.home_team.name;
            full_away_team_name = "Away Team:\r\n " + mm.away_team.name;

            form_instructions = "Select the team that won the toss";
            current_set_title = "Set " + (mm.current_set_id + 1);

            Disable_All();
            switch (mm.current_set.setup_state)
            {
                case set_setup_state.player_count:
                    // Select the number of players
                    enable_interface_noplayers = true;
                    break;
                case set_setup_state.side_server:

                    // Passing false updates only the OK button. A true here would call
                    // Update_Interface again from inside itself.
                    Check_Team_Side_Server_Complete(false);
                    if (clearInterface)
                        Clear_Team_Side_Server();
                    enable_interface_selection1 = true;
                    break;
                case set_setup_state.signoff:

                    // Undo is offered at signoff only outside Lite, because Lite sets its toss in
                    // the constructor.
                    if (!mm.IsLite)
                    { 
                        enable_interface_undo_button = true;
                    } else
                    {
                        enable_interface_undo_button = false;
                    }
                    enable_interface_selection2 = true;
                    break;
                case set_setup_state.player_select:
                    // fix for the bug of the undo button not appearing
                    if (mm.current_set_id == 0 || mm.current_set_id == 4 || (mm.current_set_id == 2 && mm.match_format == match_format.mini) || (mm.current_set_id == 2 && mm.match_format == match_format.reserves) )
                    {
                        enable_interface_undo_button = true;
                    }
                    enable_interface_home_team_player_select = true;
                    enable_interface_away_team_player_select = true;
                    // If the home or away team has been selected then to show a check mark
                    if (mm.current_set.home_team_players_confirmed)
                    {
                        // The home/away select flags follow which team is on the left, not the
                        // team itself. A confirmed team turns off the home flag when it is
                        // left_side_team and the away flag otherwise. Example: away on the left
                        // and confirmed turns enable_interface_home_team_player_select off.
                        if (mm.current_set.left_side_team == Home_Away.Home)
                        {
                            enable_interface_home_team_player_select = false;
                        }
                        else
                        {
                            enable_interface_away_team_player_select = false;
                        }

                    }
                    if (mm.current_set.away_team_players_confirmed)
                    {
                        if (mm.current_set.left_side_team == Home_Away.Away)
                        {
                            enable_interface_home_team_player_select = false;
                        }
                        else
                        {
                            enable_interface_away_team_player_select = false;
                        }
                    }
                    enable_interface_selection3 = true;
                    break;
                case set_setup_state.Confirm:
                    if (!mm.IsLite)
                    {
                        enable_interface_undo_button = true;
                    }
                    else
                    {
                        enable_interface_undo_button = false;
                    }
                    enable_interface_selection4 = true;
                    // The Confirm state raises interface_update_event here as well as after the
                    // switch, so subscribers get it twice for this state.
                    on_Interface_Update_EventHandler();
                    break;
                default:
                    Console.WriteLine("Default case");
                    break;
            }
            // The state is saved and the interface event raised after every refresh, whichever
            // case ran.
            mm.current_set.Save_Setup_State();
            on_Interface_Update_EventHandler();

        }

        /// <summary>
        /// Acts only when home's serve or receive and home's side are both chosen, otherwise the
        /// click is ignored. Toss sets skip signoff and go to lineup selection, and other sets go
        /// to signoff. Clearing on refresh does not affect those two states.
        /// </summary>
        public void Server_Recive_OK_Click()
        {
            if (mm.current_set.home_team_server_receive != Server_Receive.None && mm.current_set.home_team_side != Team_Side.None)
            {
                if (mm.current_set_id == 4 || 
                    (mm.match_format == match_format.mini && mm.current_set_id == 2) || 
                    (mm.match_format == match_format.reserves && mm.current_set_id == 2))
                {
                    mm.current_set.setup_state = set_setup_state.player_select;
                }
                else
                {
                    mm.current_set.setup_state = set_setup_state.signoff;
                }
                Update_Interface(true);
            }
                
        }

        /* Interface Colors for Serving for First Set*/
        private void Check_Team_Side_Server_Complete(Boolean updateInterface = true)
        {
            // Only the home team's choices are checked, since the away values are set by the
            // Set_Home_Team_ calls. When both are set, the OK button turns on and, if
            // updateInterface is true, the interface refreshes without clearing. Until then the
            // button stays off.
            if (mm.current_set.home_team_server_receive != Server_Receive.None && mm.current_set.home_team_side != Team_Side.None)
            {
                if (mm.current_set_id == 4 ||
                    (mm.match_format == match_format.mini && mm.current_set_id == 2) || 
                    (mm.match_format == match_format.reserves && mm.current_set_id == 2))
                {
                    enable_interface_send_recive_ok = true;
                }
                else
                {
                    enable_interface_send_recive_ok = true;
                }
                if (updateInterface)
                    Update_Interface(false);

            } else
            {
                enable_interface_send_recive_ok = false;
            }
        }

        /* Clear Set Screen */
        private void Clear_Team_Side_Server()
        {
            // Clears the four ticks and both teams' serve and side values. team_choose_serv,
            // team_choose_side and team_start_serve keep their values.
            enable_interface_home_team_server_tick = "";
            enable_interface_home_team_receive_tick = "";
            enable_interface_home_team_SideA_tick = "";
            enable_interface_home_team_SideB_tick = "";

            mm.current_set.home_team_server_receive = Server_Receive.None;
            mm.current_set.home_team_side = Team_Side.None;
            mm.current_set.away_team_server_receive = Server_Receive.None;
            mm.current_set.away_team_side = Team_Side.None;


        }

        /* Selection events */
        // Set visual effect for home team and the play chosen servers.
        private void Set_Select_Home_Team_Server(Boolean update = true)
        {
            // Marks server and unmarks receive, so only one of the pair shows as chosen.
            enable_interface_home_team_server_tick = "ic_white_tick";
            enable_interface_home_team_receive_tick = "";
        }

        private void Set_Select_Home_Team_Receive(Boolean update = true)
        {
            // Marks receive and unmarks server.
            enable_interface_home_team_server_tick = "";
            enable_interface_home_team_receive_tick = "ic_white_tick";
        }

        private void Set_Select_Home_Team_SideA(Boolean update = true)
        {
            // Marks side A and unmarks side B.
            enable_interface_home_team_SideA_tick = "ic_white_tick";
            enable_interface_home_team_SideB_tick = "";
        }

        private void Set_Select_Home_Team_SideB(Boolean update = true)
        {
            // Marks side B and unmarks side A.
            enable_interface_home_team_SideA_tick = "";
            enable_interface_home_team_SideB_tick = "ic_white_tick";
        }



        /// <summary>
        /// Unselects every player of both teams but keeps their positions, so players stay on court
        /// while selection starts again.
        /// </summary>
        public void Clear_Player_Selections()
        {
            foreach (PlayerModel p in mm.home_team.players)
            {
                p.selected = false;
            }
            foreach (PlayerModel p in mm.away_team.players)
            {
                p.selected = false;
            }
        }



        #endregion

    }
}
