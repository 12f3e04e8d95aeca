using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviRa.Model.Enums;

namespace TelviRa.Views
{
    /// <summary>
    /// This window asks the user to choose what action to take for a player
    /// (swap, sanction, injury, played or re-designate).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerAction : ContentPage
    {
        DateTime button_delay;
        const int BUTTON_WAIT = 1; //ms

        // property to send result around
        public enums.player_action dialog_result { get; set; }

        // check if button pressed enough. Prevents double pressing of buttons
        bool Button_Press_Delay()
        {
            // The window length comes from Variables.BUTTON_WAIT. button_delay starts at
            // DateTime.MinValue, so the first press always passes. Example: with a 500 ms window,
            // a press at 10.000 s is accepted and one at 10.200 s is rejected.
            if(button_delay.AddMilliseconds(Variables.BUTTON_WAIT) < DateTime.Now)
            {
                // The timestamp moves only on an accepted press, so rejected taps do not extend
                // the window.
                button_delay = DateTime.Now;
                return true;
            }
            return false;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            MessagingCenter.Send<PlayerAction>(this, "preventPortrait");
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Send<PlayerAction>(this, "preventPortrait");
        }

        /// <summary>
        /// Constructor. Sets what action the user can take (enable relevant buttons)
        /// </summary>
        /// <param name="hide_swap">If true, hides the swap in/out button</param>
        /// <param name="hide_sanction">If true, hides the sanction button</param>
        /// <param name="hide_injury">If true, hides the injury button</param>
        /// <param name="hide_played">If true, hides the played button</param>
        /// <param name="hide_redesinate">If true, hides the re-designate button</param>
        /// <param name="title">Sets the text of the injury button</param>
        public PlayerAction (bool hide_swap = false, 
                             bool hide_sanction = false, 
                             bool hide_injury = false, 
                             bool hide_played = true,
                             bool hide_redesinate = true,
                             string title = "unable to play")
        {
            // The named buttons are null until InitializeComponent runs, so it must come before
            // any button access.
            InitializeComponent ();
            // This overrides the translated injury text set in the XAML, so the caller's title
            // always wins, including the default.
            cmdPlayer_Injury.Text = title;

            // show/hide the swap button
            if (hide_swap)
                cmdSwap_Player.IsVisible = false;
            else 
                cmdSwap_Player.IsVisible = true;

            // show/hide the sanction button
            if (hide_sanction)
                cmdPlayer_Sanction.IsVisible = false;
            else 
                cmdPlayer_Sanction.IsVisible = true;

            // show/hide the injury button
            if (hide_injury)
                cmdPlayer_Injury.IsVisible = false;
            else 
                cmdPlayer_Injury.IsVisible = true;

            // show/hide the played button
            if (hide_played)
                cmdPlayer_Played.IsVisible = false;
            else
                cmdPlayer_Played.IsVisible = true;

            // show/hide the Re designate button
            if (hide_redesinate)
                cmdPlayer_ReDesignate.IsVisible = false;
            else
                cmdPlayer_ReDesignate.IsVisible = true;
        }

        // swap clicked
        void cmdSwap_Player_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                // The result is set before the pop is queued, so a caller that reads dialog_result
                // after the modal closes sees this choice.
                dialog_result = enums.player_action.swap;
                // The pop runs on the main thread. Until it runs, the Button_Press_Delay gate is
                // the only thing that stops a second button from overwriting dialog_result.
                Device.BeginInvokeOnMainThread(async () => await Navigation.PopModalAsync());
            }
        }

        // sanction clicked
        void cmdPlayer_Sanction_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                dialog_result = enums.player_action.sanction;
                Device.BeginInvokeOnMainThread(async () => await Navigation.PopModalAsync());
            }
        }

        // injury clicked
        void cmdPlayer_Injury_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                dialog_result = enums.player_action.injury;
                Device.BeginInvokeOnMainThread(async () => await Navigation.PopModalAsync());
            }
        }

        // cancel clicked
        void cmdCancel_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                // Cancel reports None, so callers treat it as no action taken.
                dialog_result = enums.player_action.None;
                Device.BeginInvokeOnMainThread(async () => await Navigation.PopModalAsync());
            }
        }

        // play clicked
        void CmdPlayer_Played_Clicked(object sender, System.EventArgs e)
        {
            if (Button_Press_Delay())
            {
                dialog_result = enums.player_action.played;
                Device.BeginInvokeOnMainThread(async () => await Navigation.PopModalAsync());
            }
        }

        // re-designate clicked
        void CmdPlayer_ReDesignate_Clicked(object sender, System.EventArgs e)
        {
            if (Button_Press_Delay())
            {
                dialog_result = enums.player_action.re_designate;
                Device.BeginInvokeOnMainThread(async () => await Navigation.PopModalAsync());
            }
        }
    }
}
