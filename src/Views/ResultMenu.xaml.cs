/*
 * Shows a results menu for the match taken from Variables.gm.current_match, and opens report,
 * roster, sanction, comment and sign-off pages as modal pages on top of itself. Update decides
 * which buttons appear from the match state. The per-set buttons and the reserve results button
 * appear only outside lite mode, and the sign-off button appears only once the match is completed,
 * colored by whether sign-off is done. Every open handler passes its new page through
 * FixDoubleClick, so a repeated tap cannot stack a second copy of the page already on top. The
 * reserve results and sign-off pages refresh this menu when they disappear.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace TelviRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultMenu : ContentPage
    {
        
        /// <summary>
        /// Time of the last accepted OK press; it starts at DateTime.MinValue, so the first press
        /// is always accepted.
        /// </summary>
        DateTime button_delay;
        const int BUTTON_WAIT = 1;

        public ResultMenu()
        {
            InitializeComponent();
            // mm must be set before Update runs, because Update reads its fields and would throw
            // on a null model.
            mm = Variables.gm.current_match;

            Update();
        }
        public TelviRa.Model.MatchModel mm
        { get; set; }

        /// <summary>
        /// Accepts a press only when more than Variables.BUTTON_WAIT milliseconds have passed since
        /// the last accepted one; a rejected press leaves the timestamp unchanged, so rapid taps do
        /// not extend the wait.
        /// </summary>
        bool Button_Press_Delay()
        {
            if ((button_delay.AddMilliseconds(Variables.BUTTON_WAIT) < DateTime.Now))
            {
                button_delay = DateTime.Now;
                return true;
            }
            return false;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Wider than tall counts as landscape; a square size keeps the banner visible.
            if (width > height)
            {
                //landscape
                Banner1.IsVisible = false;
            }
            else
            {
                Banner1.IsVisible = true;
            }
        }

        void cmd2SetModel_Clicked(object sender, System.EventArgs e)
        {
            var modalPage = new TelviRa.Views.Reports.SetModelResults(1);
            if (FixDoubleClick(modalPage))
                Navigation.PushModalAsync(modalPage);
        }

        /// <summary>
        /// The numbered set buttons map to zero-based set indexes: button 1 opens set 0, button 4
        /// opens set 3.
        /// </summary>
        void cmd2SetModel1_Clicked(object sender, System.EventArgs e)
        {
            var modalPage = new TelviRa.Views.Reports.SetModelResults(0);
            if (FixDoubleClick(modalPage))
                Navigation.PushModalAsync(modalPage);
        }

        void cmd2SetModel2_Clicked(object sender, System.EventArgs e)
        {
            var modalPage = new TelviRa.Views.Reports.SetModelResults(1);
            if (FixDoubleClick(modalPage))
                Navigation.PushModalAsync(modalPage);
        }

        void cmd2SetModel3_Clicked(object sender, System.EventArgs e)
        {
            // In a three-set match whose current set is index 2, the third set is shown with
            // SetModel5thResults, the page type button 5 uses, instead of the normal set page.
            if ((mm.match_3_set_match) && mm.current_set_id == 2)
            {
                var modalPage = new TelviRa.Views.Reports.SetModel5thResults(2);
                if (FixDoubleClick(modalPage))
                    Navigation.PushModalAsync(modalPage);
            }
            else
            {
                var modalPage = new TelviRa.Views.Reports.SetModelResults(2);
                if (FixDoubleClick(modalPage))
                    Navigation.PushModalAsync(modalPage);
            }
        }

        void cmd2SetModel4_Clicked(object sender, System.EventArgs e)
        {
            var modalPage = new TelviRa.Views.Reports.SetModelResults(3);
            if (FixDoubleClick(modalPage))
                Navigation.PushModalAsync(modalPage);
           
        }

        void cmd2SetModel5_Clicked(object sender, System.EventArgs e)
        {
            var modalPage = new TelviRa.Views.Reports.SetModel5thResults(4);
            if (FixDoubleClick(modalPage))
                Navigation.PushModalAsync(modalPage);
            
        }

        void cmdComments_Clicked(object sender, System.EventArgs e)
        {
            var modalPage = new TelviRa.Views.Comments();
            if (FixDoubleClick(modalPage))
                Navigation.PushModalAsync(modalPage);
        }

        void cmdFullResults_Clicked(object sender, System.EventArgs e)
        {
            var modalPage = new TelviRa.Views.FullResults();
            if (FixDoubleClick(modalPage))
                Navigation.PushModalAsync(modalPage);
        }

        /// <summary>
        /// OK closes a page rather than opening one, so it is guarded by the time delay instead of
        /// FixDoubleClick.
        /// </summary>
        void cmdOK_Clicked(object sender, System.EventArgs e)
        {
            if (Button_Press_Delay())
              Navigation.PopModalAsync();
        }

        void cmdReserveResults_Clicked(object sender, System.EventArgs e)
        {
            var modalPage = new TelviRa.Views.Reports.ReserveMatchResults();
            if (FixDoubleClick(modalPage))
            {
                // Subscribed before the push so the menu re-runs Update when the reserve results
                // page closes, picking up any changed match state.
                modalPage.Disappearing += (sender2, e2) =>
                {
                    Update();
                };
                Navigation.PushModalAsync(modalPage);
            }
        }

        void cmdRoster_Clicked(object sender, System.EventArgs e)
        {
            var modalPage = new TelviRa.Views.Roster(false);
            if (FixDoubleClick(modalPage))
                Navigation.PushModalAsync(modalPage);
        }

        void cmdSanctions_Clicked(object sender, System.EventArgs e)
        {
            var modalPage = new TelviRa.Views.Sanctions();
            if (FixDoubleClick(modalPage))
                Navigation.PushModalAsync(modalPage);
        }

        void cmdSignOff_Clicked(object sender, System.EventArgs e)
        {
            var modalPage = new TelviRa.Views.SignOffForm();
            if (FixDoubleClick(modalPage))
            {
                // Repeats only the sign-off part of Update, so a finished sign-off turns the
                // button from red to blue without recomputing the set buttons.
                modalPage.Disappearing += (sender2, e2) =>
                {
                    //force and update of the completed button colors
                    if (mm.match_completed)
                    {
                        //The match has been completed
                        cmdSignOff.IsVisible = true;
                        if (!mm.match_signoff_complete)
                        {
                            //not complete
                            cmdSignOff.BackgroundColor = Color.Red;
                        }
                        else
                        {
                            //complete
                            cmdSignOff.BackgroundColor = Color.FromRgb(31, 93, 166);
                        }
                    }
                };
                Navigation.PushModalAsync(modalPage);
            }
        }

        /// <summary>
        /// Returns false when the top page of the modal stack already has the same type as the new
        /// page, for example a second tap on Comments while Comments is open; only the top page is
        /// checked, and an empty stack always allows the push.
        /// </summary>
        bool FixDoubleClick(object modalPage)
        {
            if ((Navigation.ModalStack.Count > 0) && (Navigation.ModalStack[Navigation.ModalStack.Count - 1].GetType() == modalPage.GetType()))
                return false;

            return true;
        }

        void Update()
        {
            // Everything starts hidden so that repeated calls, such as the one after the reserve
            // results page closes, derive visibility fresh from the match state.
            cmd2SetModel1.IsVisible = false;
            cmd2SetModel2.IsVisible = false;
            cmd2SetModel3.IsVisible = false;
            cmd2SetModel4.IsVisible = false;
            cmd2SetModel5.IsVisible = false;
            cmdSignOff.IsVisible = false;
            cmdReserveResults.IsVisible = false;
            if (mm.IsLite == false)
            {
                // Button n appears when current_set_id has reached n-1 and that set has started;
                // with current_set_id 2 and sets 0 to 2 started, buttons 1 to 3 show and 4 and 5
                // stay hidden.
                if ((mm.current_set_id >= 0) && (mm.set_model[0].game_started))
                    cmd2SetModel1.IsVisible = true;
                if ((mm.current_set_id > 0) && (mm.set_model[1].game_started))
                    cmd2SetModel2.IsVisible = true;
                if ((mm.current_set_id > 1) && (mm.set_model[2].game_started))
                    cmd2SetModel3.IsVisible = true;
                if ((mm.current_set_id > 2) && (mm.set_model[3].game_started))
                    cmd2SetModel4.IsVisible = true;
                if ((mm.current_set_id > 3) && (mm.set_model[4].game_started))
                    cmd2SetModel5.IsVisible = true;

                cmdReserveResults.IsVisible = true;
            }

            // Sign-off is offered only after the match is completed: red while sign-off is
            // outstanding, blue once done.
            if (mm.match_completed)
            {
                //The match has been completed
                cmdSignOff.IsVisible = true;
                if (!mm.match_signoff_complete)
                {
                    //not complete
                    cmdSignOff.BackgroundColor = Color.Red;
                }
                else
                {
                    //complete
                    cmdSignOff.BackgroundColor = Color.FromRgb(31,93,166);
                }
            }
        }
    }
}
