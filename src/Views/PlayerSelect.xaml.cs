/*
 * Shows one team's available players for the current match as a modal picker, sorted by shirt
 * number, and hands the choice back through selected_player and dialog_result for the caller to
 * read once the page is popped. A non-empty subtitle turns on quick pick: OK is hidden and tapping
 * a player closes the page at once. Cancel and OK share one press-delay timestamp.
 */
using System;
using System.Linq;
using TelviRa.Model;
using TelviRa.Model.Enums;
using TelviRa.Model.Interface;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace TelviRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerSelect : ContentPage
    {
        public PlayerModel selected_player { get; set; }
        public bool dialog_result { get; set; }
        enums.Home_Away team { get; set; }
        bool quick_pick = false;
        DateTime button_delay = DateTime.Now;
        const int BUTTON_WAIT = 1;
        /// <summary>
        /// Accepts a press only when more than Variables.BUTTON_WAIT milliseconds have passed since
        /// the last accepted one, then restarts the window; with 500, a tap 200 ms later returns
        /// false. The window also starts at page creation.
        /// </summary>
        bool Button_Press_Delay()
        {
            if ((button_delay.AddMilliseconds(Variables.BUTTON_WAIT)) < DateTime.Now)
            {
                button_delay = DateTime.Now;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Built from the current match when the page is created, before the constructor body runs.
        /// </summary>
        private SetSetupInterfaceModel im = new SetSetupInterfaceModel(Variables.gm.current_match);
        public PlayerSelect(enums.Home_Away team, string subttitle)
        {
            InitializeComponent();
            this.team = team;
            // Refreshes the available-player lists before the page binds to them.
            im.Update_Interface();
            BindingContext = im;
            cmdOK.IsVisible = true;
            if (subttitle != "")
            {
                quick_pick = true;
                cmdOK.IsVisible = false;
            }
            if (this.team == enums.Home_Away.Home)
            {
                // One list view serves both teams; only its source and the title change.
                ViewHomeTeamPlayersAvailable.ItemsSource = im.Available_home_team_players.OrderBy(n => n.shirt_number);
                lblTitle.Text = im.mm.home_team.name + subttitle;
            }
            else
            {
                ViewHomeTeamPlayersAvailable.ItemsSource = im.Available_away_team_players.OrderBy(n => n.shirt_number);
                lblTitle.Text = im.mm.away_team.name + subttitle;

            }

        }
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Hides the banner in landscape and shows it otherwise, rechecked on every size
            // change.
            if (width > height)
            {
                Banner1.IsVisible = false;
            }
            else
            {
                Banner1.IsVisible = true;
            }
        }
        private void ViewHomeTeamPlayersAvailable_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The selection can be cleared, which raises this event with null.
            if (e.SelectedItem != null)
            {
                selected_player = (PlayerModel)e.SelectedItem;
                if (quick_pick)
                {
                    dialog_result = true;
                    Navigation.PopModalAsync();
                }
            }

        }
        private void cmdCancel_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                // selected_player may still hold a tapped player, so callers must check
                // dialog_result.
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
    }
}
