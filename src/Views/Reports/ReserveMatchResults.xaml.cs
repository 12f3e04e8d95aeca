/*
 * Shows the reserve match results for the current match, loading them from reserve_match.xml in
 * the match's base folder or starting empty when no file exists. The loaded model is bound to the
 * page, so edits go straight into it. OK writes the model back to that file and closes the modal
 * page. Cancel closes it without saving, and both buttons ignore presses that come too soon after
 * the last one.
 */
using System;
using System.IO;
using TelviRa.Model;
using TelviRa.Model.Match.Reserve;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviRa.Views.Reports
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReserveMatchResults : ContentPage
    {
        public MatchModel mm;
        ReserveModel rm;

        //workaround for delay repeated button pressed doing multiple operations... 
        DateTime button_delay;
        const int BUTTON_WAIT = 1;
        /// <summary>
        /// Returns true only when more than Variables.BUTTON_WAIT milliseconds have passed since
        /// the last accepted press, and then records now. button_delay starts at DateTime.MinValue,
        /// so the first press always passes.
        /// </summary>
        private bool Button_Press_Delay()
        {
            if (button_delay.AddMilliseconds(Variables.BUTTON_WAIT) < System.DateTime.Now)
            {
                button_delay = System.DateTime.Now;
                return true;
            }
            return false;
        }
        private string SavePath = "";
        private string FileName = "";

        public ReserveMatchResults()
        {
            InitializeComponent();

            mm = Variables.gm.current_match;

            SavePath = Variables.gm.GetBasePath(Variables.gm.current_match.match_information.File_Match_Number, true);
            FileName = Path.Combine(SavePath, "reserve_match.xml");

            if (File.Exists(FileName))
            {
                rm = ReserveModel.Load(FileName);
            }
            else
            {
                rm = new ReserveModel();
            }

            // These run after loading, so the team names always come from the current match, even
            // over names stored in the file.
            rm.home_team_name = Variables.gm.current_match.match_information.home_team;
            rm.away_team_name = Variables.gm.current_match.match_information.away_team;

            BindingContext = rm;
        }

        void cmdCancel_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                // The file is untouched, so edits bound into rm are lost.
                Navigation.PopModalAsync();
            }
        }

        void cmdOK_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                //get the file match number, because it will be set when the files were downloaded
                //(prior versions used a match number, not the name encoded with division and pool)
                string base_path = Variables.gm.GetBasePath(Variables.gm.current_match.match_information.File_Match_Number, true);
                string filename = Path.Combine(base_path, "reserve_match.xml");

                // This overwrites any existing file with the edited model.
                rm.Save(filename);

                Navigation.PopModalAsync();
            }
        }

        private void TeamAScore1_Unfocused(object sender, FocusEventArgs e)
        {

        }
    }
}
