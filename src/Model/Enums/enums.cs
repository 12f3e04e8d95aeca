/*
 * Groups the app's shared enumerations as nested types of a single class. TeamModel imports them
 * with using static and uses Home_Away directly. None of the enums sets explicit values, so each
 * member's integer is its position counted from zero, and the first member is the default of an
 * unset field.
 */
namespace TelviRa.Model.Enums
{
    /// <summary>
    /// Serves only as a container for the nested enums. Inserting or reordering members in any of
    /// them shifts the integer value of every member after the change.
    /// </summary>
    public class enums
    {
        /// <summary>
        /// Holds no state, so constructing it has no effect.
        /// </summary>
        public enums()
        { }

        public enum Swap_Type
        {
            Normal,
            Sanction,
            Injury
        }

        public enum end_sign_off
        {
            None,
            home_captain,
            home_coach,
            home_Assistant_coach1,
            home_Assistant_coach2,
            home_score_keeper1,
            home_score_keeper2,
            away_captain,
            away_coach,
            away_Assistant_coach1,
            away_Assistant_coach2,
            away_score_keeper1,
            away_score_keeper2,
            linesman1,
            linesman2,
            linesman3,
            linesman4,
            referee1,
            referee2,
            referee3,
            referee4,
            observer,
            score_keeper1,
            score_keeper2,
            score_keeper3,
            score_keeper4,
            field_deputy1,
            field_deputy2
        }

        /// <summary>
        /// None comes first, so an unset start sign-off value reads as None.
        /// </summary>
        public enum start_sign_off
        {
            None,
            match_home_coach,
            match_home_captain,
            match_away_coach,
            match_away_captain
        }

        public enum match_format
        {
            normal,
            mini,
            reserves,
            golden
        }

        /// <summary>
        /// None is the default, and player_count sits after Done, so it has the highest integer in
        /// this enum.
        /// </summary>
        public enum set_setup_state
        {
            None,

            side_server,
            signoff,
            player_select,

            Confirm,
            Done,
            player_count
        }

        /// <summary>
        /// None is declared last, so default(Home_Away) is Home, not None. A TeamModel whose side
        /// was never assigned therefore behaves as the home team.
        /// </summary>
        public enum Home_Away
        {
            Home,
            Away,
            None
        }

        public enum player_action
        {
            None,
            swap,
            sanction,
            injury,
            played,
            re_designate
        }

        /// <summary>
        /// None is last here too, so an unset Team_Side value is A.
        /// </summary>
        public enum Team_Side
        {
            A,
            B,
            None
        }

        /// <summary>
        /// An unset Team_Court_Pos value is Left, because None is declared last.
        /// </summary>
        public enum Team_Court_Pos
        {
            Left,
            Right,
            None
        }

        public enum court_Select
        {
            players_no_libero,
            players_and_libero
        }



        public enum Bench_Select
        {
            bench_view,
            bench_Normal_select, //non-libero
            bench_Normal_With_Libero_select,
            bench_Exception,
            bench_Redesinate,
            Available
        }

        /// <summary>
        /// An unset Server_Receive value is Serve, not None.
        /// </summary>
        public enum Server_Receive
        {
            Serve,
            Receive,
            None
        }

        public enum Sort_By
        {
            Name,
            Licence,
            ID
        }

        /// <summary>
        /// Improper_Req is the first member and so the default; None is the last.
        /// </summary>
        public enum action
        {
            Improper_Req,
            Set_Setup,
            Game_Start,
            Start_Match,
            Notes_Added,
            Sanction,
            Timeout,
            Score,
            SubScore,
            Technical_Timeout,
            Official_Sanction,
            Player_Sanction,
            Player_Injury,
            Libero_Played,
            Player_Swap,
            SV_Yellow_Sanction,
            SV_Red_Sanction,
            None
        }

        /// <summary>
        /// None is the default. The three Red_Yellow members are separate values after Red, not
        /// flags that combine with it.
        /// </summary>
        public enum enum_player_cards
        {
            None,
            Yellow,
            Red
            ,
            Red_Yellow_1,
            Red_Yellow_2,
            Red_Yellow_3
        }

        public enum time_out
        {
            None,
            TO_30,
            TTO_60
        }

        public enum enum_action
        {
            add_home_official,
            edit_home_official,
            delete_home_official
        }

        /// <summary>
        /// Where an injured player stood: on court, or the first / second libero slot (Config.Lpos).
        /// </summary>
        public enum Injured_From
        {
            None,
            Court,
            Lf11,
            Lf12
        }

        /// <summary>
        /// This enum has None as its only member, so every value of it is None.
        /// </summary>
        public enum mode
        {
            None
        }

        public enum event_code
        {
            None
        }

        public enum enum_app_version
        {
            None,
            Volley_Vlaanderen,
            PELVARO,
            Volley_Belgium,
            Belgium,
            Waloon
        }
    }
}
