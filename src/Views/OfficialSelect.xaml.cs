/*
 * Shows a modal list of the home or away team's officials so the user can pick one, then closes
 * itself. The caller reads dialog_result and selected_offical after the page is popped. Picking a
 * row fills both. OK and Cancel set only dialog_result and pass through the shared press throttle.
 */
using CustomRenderer;
using System;
using TelviRa.Model;
using TelviRa.Model.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfficialSelect : ContentPage
    {
        public bool dialog_result { get; set; }
        public OfficialModel selected_offical { get; set; }

        private enums.Home_Away team { get; set; }
        DateTime button_delay;
        private const int BUTTON_WAIT = 1;

        /// <summary>
        /// Accepts a press only if more than Variables.BUTTON_WAIT milliseconds have passed since
        /// the last accepted one, then restarts the timer. button_delay starts at
        /// DateTime.MinValue, so the first press always passes.
        /// </summary>
        private bool Button_Press_Delay()
        {
            if (button_delay.AddMilliseconds(Variables.BUTTON_WAIT) < DateTime.Now)
            {
                button_delay = DateTime.Now;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// subttitle is appended directly to the team name, so any separator must be part of it.
        /// </summary>
        public OfficialSelect(enums.Home_Away team, string subttitle)
        {
            InitializeComponent();
            this.team = team;
            if (team == enums.Home_Away.Home)
            {
                this.ViewOfficials.ItemsSource = Variables.gm.current_match.home_team.officials;
                lblTitle.Text = Variables.gm.current_match.home_team.name + subttitle;
            }
            else
            {
                this.ViewOfficials.ItemsSource = Variables.gm.current_match.away_team.officials;
                lblTitle.Text = Variables.gm.current_match.away_team.name + subttitle;
            }
        }

        private void cmdCancel_Clicked(object sender, EventArgs e)
        {
                if (Button_Press_Delay())
                {
                    dialog_result = false;
                    Navigation.PopModalAsync();
                }
        }

        private void cmdOK_Clicked(object sender, EventArgs e)
        {
                if (Button_Press_Delay())
                {
                    dialog_result = true;
                    Navigation.PopModalAsync();
                }
        }

        private void ViewOfficials_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

            // SelectedItem is null when the selection is cleared, so that case is ignored.
            if (e.SelectedItem != null)
            {

                selected_offical = (OfficialModel)e.SelectedItem;
                dialog_result = true;
                Navigation.PopModalAsync();

            }
        }
    }
}
