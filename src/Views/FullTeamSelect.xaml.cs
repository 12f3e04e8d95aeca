using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TelviRa.Const;
using TelviRa.Utilities;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace TelviRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FullTeamSelect : ContentPage
    {
        private int playerCount;

        /// <summary>
        /// Returning true stops the default one-page back step; the whole stack is popped to the
        /// root page instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            this.Navigation.PopToRootAsync();
            return true;
        }

        public FullTeamSelect()
        {
            InitializeComponent();
        }

        /// <summary>
        /// player_count sets how many player slots this page measures and resizes in every later
        /// pass.
        /// </summary>
        public FullTeamSelect(string title, int player_count)
        {
            InitializeComponent();

            lblTitle.Text = title;
            this.playerCount = player_count;

            // Slots past 20 have no matching button, and SetPlayerLabelText skips any name it
            // cannot find.
            for (int i = 0; i < this.playerCount; i++)
            {
                SetPlayerLabelText((i + 1), "");
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Only the first playerCount player buttons are measured and resized; slots past that
            // count keep their style's font size.
            var sizes = new double?[this.playerCount];

            for (int i = 0; i < this.playerCount; i++)
            {
                var button = (Button)this.FindByName("team_player_" + (i + 1) + "");
                var textWidth = this.MeasureButtonWidth(button);

                sizes[i] = textWidth;
            }

            // Min over double? skips nulls, so the smallest measured width among the first
            // playerCount buttons is the value every one of them gets.
            var sizereal = sizes.Min();

            // normalise all font sizes
            for (int i = 0; i < this.playerCount; i++)
            {
                var button = (Button)this.FindByName("team_player_" + (i + 1) + "");

                button.FontSize = (double)sizereal;
            }
        }

        async private void team_player_Clicked(object sender, EventArgs e)
        {
            var button = (Button)sender;
            // The current button text is passed in so the picker can start from the existing
            // choice.
            var popup = new FullPlayerSelect(button.Text);
            await Navigation.PushPopupAsync(popup);
            // A null result means nothing was picked, and the button keeps its old text.
            var returnData = await popup.PopupResult as string;

            if (returnData != null)
            {
                // The new text can change the measured width, so all player buttons are measured
                // again below.
                button.Text = returnData;

                var textWidth = this.MeasureButtonWidth(button);

                var sizes = new double?[this.playerCount];

                for (int i = 0; i < this.playerCount; i++)
                {
                    var check_button = (Button)this.FindByName("team_player_" + (i + 1) + "");
                    var check_textWidth = this.MeasureButtonWidth(check_button);

                    sizes[i] = check_textWidth;
                }

                var sizereal = sizes.Min();

                // normalise all font sizes
                for (int i = 0; i < this.playerCount; i++)
                {
                    var check_button = (Button)this.FindByName("team_player_" + (i + 1) + "");

                    check_button.FontSize = (double)sizereal;
                }

                Debug.WriteLine("Valid Data: " + returnData);
            }
            else
            {
                Debug.WriteLine("Invalid Data");
            }
        }

        async private void team_official_Clicked(object sender, EventArgs e)
        {
            var button = (Button)sender;
            // Officials use their own picker, but the resize pass that follows runs only over the
            // player buttons.
            var popup = new FullOfficialSelect(button.Text);
            await Navigation.PushPopupAsync(popup);

            var returnData = await popup.PopupResult as string;

            if (returnData != null)
            {
                button.Text = returnData;
                var textWidth = this.MeasureButtonWidth(button);

                var sizes = new double?[this.playerCount];

                for (int i = 0; i < this.playerCount; i++)
                {
                    var check_button = (Button)this.FindByName("team_player_" + (i + 1) + "");
                    var check_textWidth = this.MeasureButtonWidth(check_button);

                    sizes[i] = check_textWidth;
                }

                var sizereal = sizes.Min();

                // normalise all font sizes
                for (int i = 0; i < this.playerCount; i++)
                {
                    var check_button = (Button)this.FindByName("team_player_" + (i + 1) + "");

                    check_button.FontSize = (double)sizereal;
                }

                Debug.WriteLine("Valid Data: " + returnData);
            }
            else
            {
                Debug.WriteLine("Invalid Data");
            }
        }

        async private void cmdCancel_Clicked(object sender, EventArgs e)
        {
            // Each value comes from stored settings and is null when that key was never saved.
            var parameters = new Hashtable();
            parameters.Add("action", CrossSettings.Current.GetValueOrDefault(APPFIELDS.NAVIGATE_USER_ACTION, null));
            parameters.Add("id_matches_live", CrossSettings.Current.GetValueOrDefault(APPFIELDS.NAVIGATE_USER_ID_MATCH, null));
            parameters.Add("id", CrossSettings.Current.GetValueOrDefault(APPFIELDS.NAVIGATE_USER_ID, null));

            // The request is sent only when the network check passes; otherwise the user is told
            // the server can't be reached.
            var checkConnectivity = await TelviRa.Utilities.App.CheckNetworkConnectivity();

            if (checkConnectivity)
            {
                var result = await TelviRa.Utilities.HttpRequestHandler.Run(parameters);

                if (result != null) { };
            }
            else
            {
                var messageDialog = new MessageDialog();

                await messageDialog.ShowMessage("No Network Connectivity", "Unable to connect to Server.");
            }
        }

        /// <summary>
        /// The measure uses the text size the platform gives for its idiom, Medium on phones and
        /// Large elsewhere. The 20 added covers padding, so a text 60 wide gives 80.
        /// </summary>
        private double MeasureButtonWidth(Button button)
        {
            return TextMeasure.Measure(button.Text,
                FontAttributes.None,
                Device.Idiom == TargetIdiom.Phone
                ? NamedSize.Medium
                : NamedSize.Large).Width + 20;
        }

        /// <summary>
        /// A button is looked up by the name pattern team_player_N, so N must match a name declared
        /// in the XAML.
        /// </summary>
        private void SetPlayerLabelText(int number, string text)
        {
            Xamarin.Forms.Button label = this.FindByName("team_player_" + number + "") as Button;

            if (label != null)
            {
                label.Text = text;
            }
        }
    }
}
