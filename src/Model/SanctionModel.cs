/*
 * Records a card sanction given to a team's player or official during a match, along with the set,
 * the score and the time it was issued. Assigning the card, calling Set_Current_Set, or reading
 * set_ban or match_ban each re-run Update_Ban. Update_Ban compares the card and the sanction's set
 * against the global current match to decide whether the person is barred for the set or for the
 * match. So the ban flags follow whichever match is current when they are read.
 */
using System;
using TelviRa.Model.Enums;

namespace TelviRa.Model
{
    public class SanctionModel
    {
        public int set { get; set; }
        public DateTime saction_time { get; set; }

		public string notes { get; set; }
        public int home_score { get; set; }
        public int away_score { get; set; }

		enums.enum_player_cards _card;
		public enums.enum_player_cards card
		{
			get
			{
				return _card;
			}
			set
			{
				_card = value; 
				Update_Ban();
			}
		}

		/// <summary>
		/// Leaves both flags unchanged when there is no current match or set. For example, a Red
		/// card given in set 2 sets set_ban while the match is in set 2; once the match is in set
		/// 3, the next read falls to the else branch and set_ban becomes false.
		/// </summary>
		void Update_Ban()
		{
            MatchModel match = Variables.gm.current_match;
            if(match != null && match.current_set != null)
            {
                // Relies on the enum's declared order: cards from Red through Red_Yellow_2 (expulsion) bar the
                // person only while the sanction's set is the match's current set.
                if (card >= enums.enum_player_cards.Red && card <= enums.enum_player_cards.Red_Yellow_2 && set == match.current_set_id)
                {
                    set_ban = true;
                }
                else if (card > enums.enum_player_cards.Red_Yellow_2)
                {
                    // Cards declared after Red_Yellow_2 bar the person for the rest of the match,
                    // whatever the set.
                    match_ban = true;
                    set_ban = true;
                }
                else
                {
					set_ban = false;
                }
            }

        }

       
        public enums.Home_Away team { get; set; } = enums.Home_Away.None;
        public string id { get; set; }
        public int sanction_order { get; set; }
        public bool is_official { get; set; }

        bool _set_ban;
        public bool set_ban
        {
            get
            {
                // Recomputed on every read, so a value written through the setter is replaced
                // whenever a current match and set exist.
                Update_Ban();
                return _set_ban;
            }
            set
            {
                _set_ban = value;
            }
        }

        bool _match_ban;
        public bool match_ban
        {
            get
            {
                // Recomputed on read in the same way as set_ban.
                Update_Ban();
                return _match_ban;
            }
            set
            {
                _match_ban = value;
            }
        }

        public bool sanction_applied { get; set; }
        public void Set_Sanction_Applied() => sanction_applied = true;

		int _current_set_id;
        /// <summary>
        /// Stores the id and re-evaluates the flags, though Update_Ban takes the set id from the
        /// current match.
        /// </summary>
        public void Set_Current_Set(int current_set_id)
        {
			_current_set_id = current_set_id;
            Update_Ban();

        }

		public SanctionModel() 
		{
             
		}

		public SanctionModel(int set, string notes, enums.enum_player_cards card, int home_score, int away_score, enums.Home_Away team)
		{
			this.set = set;
			this.team = team;
			this.notes = notes;
			// The set is assigned before the card so that the check run by the card setter uses
			// this sanction's set.
			this.card = card;
			this.home_score = home_score;
			this.away_score = away_score;
			// The issue time is the local clock at construction.
			this.saction_time = DateTime.Now;
		}
        
        public SanctionModel(int set, bool is_official, string id, string notes, enums.enum_player_cards card, int home_score, int away_score, enums.Home_Away team)
        {
			this.id = id;
            this.team = team;
            this.is_official = is_official;
            this.set = set;
            this.notes = notes;
            this.card = card;
            this.home_score = home_score;
            this.away_score = away_score;
            this.saction_time = DateTime.Now;
			
        }

	
        public SanctionModel(int set, string id, string notes, enums.enum_player_cards card, int home_score, int away_score, enums.Home_Away team)
        {
			this.id = id;
            this.team = team;
			this.set = set;
            this.notes = notes;
            this.card = card;
            this.home_score = home_score;
            this.away_score = away_score;
            this.saction_time = DateTime.Now;
        }
    }
}
