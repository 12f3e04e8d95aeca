/*
 * Builds the end-of-match summary from a MatchModel. Action_Show_Results first recomputes per-set
 * arrays and match totals from mm.set_model, then raises action_show_results_event so a view can
 * read the public properties. The per-set arrays have six slots indexed like mm.set_model. Null
 * sets are skipped and their slots keep whatever an earlier call stored there. The end time, the
 * match duration and the winner are filled in only once mm.match_completed is true.
 */
using System;
using static TelviRa.Model.Enums.enums;

namespace TelviRa.Model.Interface
{
    public class ResultsInterfaceModel
    {
        /// <summary>
        /// Source match; it is read again on every Action_Show_Results call.
        /// </summary>
        public MatchModel mm;
        public string home_team_name { get; set; }
        public string away_team_name { get; set; }

        /// <summary>
        /// Totals are overwritten with fresh sums on each Update_Results call.
        /// </summary>
        public int home_score_total { get; set; } = 0;

        public int home_swap_total { get; set; } = 0;
        public int home_time_out_total { get; set; } = 0;
        public int home_sanction_total { get; set; } = 0;
        public int home_win_total { get; set; } = 0;
        public int away_score_total { get; set; } = 0;

        public int away_swap_total { get; set; } = 0;
        public int away_time_out_total { get; set; } = 0;
        public int away_sanction_total { get; set; } = 0;
        public int away_win_total { get; set; } = 0;

        public double total_duration { get; set; }

        /// <summary>
        /// Per-set values are stored at index i for each set slot of mm.set_model, so set_model
        /// must not be longer than these six-element arrays.
        /// </summary>
        public int[] home_time_out { get; set; } = new int[6];
        public int[] home_score { get; set; } = new int[6];
        public int[] home_saction { get; set; } = new int[6];
        public int[] home_swap { get; set; } = new int[6];
        public int[] home_win { get; set; } = new int[6];

        public int[] away_time_out { get; set; } = new int[6];
        public int[] away_score { get; set; } = new int[6];
        public int[] away_swap { get; set; } = new int[6];
        public int[] away_saction { get; set; } = new int[6];
        public int[] away_win { get; set; } = new int[6];

        /// <summary>
        /// Whole minutes per completed set; incomplete sets add nothing here.
        /// </summary>
        public double[] duration { get; set; } = new double[6];
        public string match_start_time { get; set; } = "";
        public string match_end_time { get; set; } = "";
        public string total_match_duration { get; set; } = "";

        public string winning_team { get; set; } = "";
        public string winner_won_by { get; set; } = "";

        public ResultsInterfaceModel(MatchModel mm) {
            this.mm = mm;
        }

        public delegate void Action_Show_Results_EventHandler(object sender);

        /// <summary>
        /// Raised with this instance as sender after the results have been recomputed.
        /// </summary>
        public event Action_Show_Results_EventHandler action_show_results_event;
        private void on_action_show_results_event()
        {
            if (action_show_results_event != null)
            {
                action_show_results_event(this);
            }
        }

        /// <summary>
        /// The recompute has to run before the event so that handlers read current values.
        /// </summary>
        public void Action_Show_Results() {
            Update_Results();
            on_action_show_results_event();
        }

        /// <summary>
        /// Local accumulators start at zero on each call, so repeated calls do not double-count
        /// totals.
        /// </summary>
        private void Update_Results() {


            int h_total_points = 0;
            int h_total_time_out = 0;
            int h_total_sanction = 0;
            int h_total_swap = 0;

            int a_total_points = 0;
            int a_total_time_out = 0;
            int a_total_sanction = 0;
            int a_total_swap = 0;

            int h_sets_won = 0;
            int a_sets_won = 0;
            double m_total_duration = 0;
            // Walks every set slot in the model and skips empty ones.
            for (int i = 0; i < mm.set_model.Length; i++)
            {
                var set = mm.set_model[i];
                if (set != null)
                {
                    // create an array of home team scores
                    home_time_out[i] = set.home_team_timeouts;
                    h_total_time_out += home_time_out[i];

                    // The swap figure adds both kinds of swap count the set reports for the side.
                    home_swap[i] = set.Player_Swap_Count(Home_Away.Home) + set.Player_Swap_Ex_Count(Home_Away.Home);
                    h_total_swap += home_swap[i];

                    home_score[i] = set.home_team_score;
                    h_total_points += home_score[i];

                    // create an array of away team scores
                    away_time_out[i] = set.away_team_timeouts;
                    a_total_time_out += away_time_out[i];

                    away_swap[i] = set.Player_Swap_Count(Home_Away.Away) + set.Player_Swap_Ex_Count(Home_Away.Away);
                    a_total_swap += away_swap[i];

                    away_score[i] = set.away_team_score;
                    a_total_points += away_score[i];

                    // create array of durations
                  

                    if (set.set_complete)
                    {
                        // Floors to whole minutes: a set from 10:00:00 to 10:24:50 lasts 24.83
                        // minutes and is stored as 24.
                        TimeSpan _timespan = set.game_end_time - set.game_started_time;
                        duration[i] = Math.Floor(_timespan.TotalMinutes);
                        m_total_duration += duration[i];
                    }

                    // A set whose winning_team is neither Home nor Away leaves its win slots
                    // untouched and counts for neither side.
                    switch (set.winning_team) {
                        case Home_Away.Home:
                            home_win[i] = 1;
                            away_win[i] = 0;
                            h_sets_won++;
                            break;
                        case Home_Away.Away:
                            home_win[i] = 0;
                            away_win[i] = 1;
                            a_sets_won++;
                            break;
                    }

                    // Sanction counts are taken from the match by set index, not from the set
                    // object.
                    home_saction[i] = mm.Count_Home_Team_Sanctions_For_Set(i);
                    h_total_sanction += home_saction[i];

                    away_saction[i] = mm.Count_Away_Team_Sanctions_For_Set(i);
                    a_total_sanction += away_saction[i];
                }
            }


            home_team_name = mm.home_team.name;
            away_team_name = mm.away_team.name;

            home_score_total = h_total_points;
            home_time_out_total = h_total_time_out;
            home_win_total = h_sets_won;
            home_sanction_total = h_total_sanction;
            home_swap_total = h_total_swap;

            away_score_total = a_total_points;
            away_time_out_total = a_total_time_out;
            away_win_total = a_sets_won;
            away_sanction_total = a_total_sanction;
            away_swap_total = a_total_swap;

            // The sum is already made of floored minutes, so rounding leaves it unchanged; for
            // example 24 + 31 gives 55.
            total_duration = Math.Round(m_total_duration, 0);

            // calculate start and end time

            match_start_time = mm.set_model[0].game_started_time.ToString("HH:mm:ss");
            if (mm.match_completed)
            {
                // The end time is taken from the set at current_set_id. The duration runs from the
                // first set's start to that end, so 13:05:00 to 14:47:30 gives "(01:42)".
                match_end_time = mm.set_model[mm.current_set_id].game_end_time.ToString("HH:mm:ss");
                TimeSpan _timespan = mm.set_model[mm.current_set_id].game_end_time - mm.set_model[0].game_started_time;

                total_match_duration = "("
                                        + _timespan.Hours.ToString("D2")
                                        + ":"
                                        + _timespan.Minutes.ToString("D2")
                                        + ")";
            }

            // calculate winner

            if (mm.match_completed)
            {
                // The winner is decided by sets won, and the winner's count comes first: home 3
                // sets and away 1 gives "3 - 1".
                if (home_win_total > away_win_total)
                {
                    winning_team = mm.home_team.name;
                    winner_won_by = home_win_total + " - " + away_win_total;
                }
                else if (home_win_total < away_win_total)
                {
                    winning_team = mm.away_team.name;
                    winner_won_by = away_win_total + " - " + home_win_total;
                }else if (home_win_total == away_win_total)
                {
                    // When sets won are level, mm.default_win decides; any value other than Home
                    // gives the match to the away team.
                    if (mm.default_win == Home_Away.Home)
                    {
                        winning_team = mm.home_team.name;
                        winner_won_by = home_win_total + " - " + away_win_total;
                    }else
                    {
                        winning_team = mm.away_team.name;
                        winner_won_by = away_win_total + " - " + home_win_total;
                    }
                }
            }
        }
    }
}
