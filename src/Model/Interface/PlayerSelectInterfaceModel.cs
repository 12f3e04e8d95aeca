/*
 * Serves player selection for one side in the current set. The side is fixed at construction, and
 * each method routes to the matching home or away method of mm.current_set, with any value other
 * than Home treated as away. Assigning a player recomputes enable_interface_confirm_button from
 * the set's all-assigned check, and Set_Confirm_Players then marks that side's lineup as
 * confirmed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelviRa.Model.Enums;

namespace TelviRa.Model.Interface
{
    public class PlayerSelectInterfaceModel: IDisposable
    {
        private MatchModel mm;
        /// <summary>
        /// The side this instance serves, chosen once at construction.
        /// </summary>
        enums.Home_Away ha;

        public string interface_team_name { get; set; }
        /// <summary>
        /// Recomputed after each assignment but not announced through any notification, so a view
        /// must read it again after calling Assign_Player_to_Team.
        /// </summary>
        public bool enable_interface_confirm_button { get; set; }

        public PlayerSelectInterfaceModel(MatchModel mm, enums.Home_Away ha) {
            this.mm = mm;
            this.ha = ha;

            // The team name is copied once here, so renaming the team in the model later does not
            // change interface_team_name.
            if (ha == enums.Home_Away.Home)
            {
                interface_team_name = mm.home_team.name;
            }
            else 
            {
                interface_team_name = mm.away_team.name;
            }
        }

        public void Set_Confirm_Players() {

            if (ha == enums.Home_Away.Home)
            {
                mm.current_set.home_team_players_confirmed = true;
            }
            else 
            {
                mm.current_set.away_team_players_confirmed = true;
            }
        }

        /// <summary>
        /// Calls the set's init method for the side first, then returns a new List copy; adding to
        /// or removing from that list leaves the set's collection unchanged.
        /// </summary>
        public List<PlayerModel> Get_Selected_Team_Players() {
            if (ha == enums.Home_Away.Home)
            {
                mm.current_set.init_home_team();
                return mm.current_set.home_team_players.ToList();
            }
            else
            {
                mm.current_set.init_away_team();
                return mm.current_set.away_team_players.ToList();
            }
        }

        /// <summary>
        /// The set chooses where the player goes; afterwards the confirm flag is true only if the
        /// side's all-assigned check passes.
        /// </summary>
        public void Assign_Player_to_Team(PlayerModel p) {
            if (ha == enums.Home_Away.Home)
            {
                mm.current_set.Assign_Player_to_Home_Team(p);
                enable_interface_confirm_button = mm.current_set.Check_All_Players_Team_A_Assigned();
            }
            else
            {
                mm.current_set.Assign_Player_to_Away_Team(p);
                enable_interface_confirm_button = mm.current_set.Check_All_Players_Team_B_Assigned();
            }
        }

        /// <summary>
        /// Same as the overload above, but the player is placed at position pos.
        /// </summary>
        public void Assign_Player_to_Team(int pos, PlayerModel p) {
            if (ha == enums.Home_Away.Home)
            {
                mm.current_set.Assign_Player_to_Home_Team(pos, p);
                enable_interface_confirm_button = mm.current_set.Check_All_Players_Team_A_Assigned();
            }
            else 
            {
                mm.current_set.Assign_Player_to_Away_Team(pos, p);
                enable_interface_confirm_button = mm.current_set.Check_All_Players_Team_B_Assigned();
            }
        }

        /// <summary>
        /// Releases the model reference; any method called afterwards throws.
        /// </summary>
        public void Dispose()
        {
            mm = null;
        }
    }
}
