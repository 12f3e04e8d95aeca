/*
 * Lets the user pick one available player or official of a match side and hands the choice back to
 * the caller through public fields. The side constructor fills up to twenty player buttons and
 * twenty official buttons from the current match and maps each filled button to its team member.
 * Tapping a button opens a detail popup, and only when that popup returns a string is the button
 * relabelled and passed to Select, which sets the result fields and closes the modal. Cancel sends
 * the stored navigation settings to the server when the network is up, then closes without a
 * result. Player button font sizes are reset whenever the page appears and after each confirmed
 * tap.
 */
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
using TelviRa.Model;
using static TelviRa.Model.Enums.enums;

namespace TelviRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FullTeamSelect : ContentPage
    {
        /// <summary>
        /// Number of available players; it bounds every loop that clears or resizes player buttons,
        /// so buttons past it keep their font size.
        /// </summary>
        private int playerCount;

        // The caller's result (LiteSet): true once a player or official was chosen and confirmed.
        public bool dialog_result = false;
        /// <summary>
        /// Set by Select: is_official is true when the chosen member is an OfficialModel, and then
        /// selected_offical holds it and selected_player is null; for a player it is the other way
        /// round.
        /// </summary>
        public bool is_official = false;
        public PlayerModel selected_player;
        public OfficialModel selected_offical;
        /// <summary>
        /// Maps each filled button to its PlayerModel or OfficialModel; only the side constructor
        /// fills it, so with the other constructors no tap can be confirmed.
        /// </summary>
        private Dictionary<Button, object> team_buttons = new Dictionary<Button, object>();

        /// <summary>
        /// Back goes to the navigation root instead of popping this modal, and returning true stops
        /// the platform's default back handling; dialog_result stays false.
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

        public FullTeamSelect(string title, int player_count)
        {
            InitializeComponent();

            lblTitle.Text = title;
            this.playerCount = player_count;

            // Clears the text of the first player_count buttons; the side constructor then
            // overwrites them with player labels.
            for (int i = 0; i < this.playerCount; i++)
            {
                SetPlayerLabelText((i + 1), "");
            }
        }

        /// <summary>
        /// The team of that side to choose from: a button per available player (shirt number and
        /// name) and per available official; the unused buttons are hidden.
        /// </summary>
        public FullTeamSelect(Home_Away side) : this(Variables.gm.current_match.Side(side).name, Variables.gm.current_match.Side(side).Available_team_players.Count)
        {
            TeamModel team = Variables.gm.current_match.Side(side);
            List<PlayerModel> players = team.Available_team_players.ToList();
            List<OfficialModel> officials = team.officials.Where(n => n.available).ToList();
            // The page must define team_player_1 to team_player_20 and team_official_1 to
            // team_official_20: a missing name gives null and the IsVisible assignment throws.
            // Members past the twentieth get no button.
            for (int i = 0; i < 20; i++)
            {
                var player_button = (Button)this.FindByName("team_player_" + (i + 1));
                player_button.IsVisible = i < players.Count;
                if (i < players.Count)
                {
                    // The label is shirt number, a space, then last name, so 10 and Smith give "10
                    // Smith".
                    player_button.Text = players[i].shirt_number + " " + players[i].last_name;
                    team_buttons[player_button] = players[i];
                }
                var official_button = (Button)this.FindByName("team_official_" + (i + 1));
                official_button.IsVisible = i < officials.Count;
                if (i < officials.Count)
                {
                    official_button.Text = officials[i].last_name + " (" + officials[i].role + ")";
                    team_buttons[official_button] = officials[i];
                }
            }
        }

        /// <summary>
        /// Records the team member of a confirmed button as the result and closes the page.
        /// </summary>
        private async void Select(Button button)
        {
            // Buttons never mapped in the constructor are ignored and the page stays open.
            if (!team_buttons.ContainsKey(button))
                return;
            // The as-casts leave exactly one of the two fields non-null, because each mapped value
            // is either a player or an official.
            selected_player = team_buttons[button] as PlayerModel;
            selected_offical = team_buttons[button] as OfficialModel;
            is_official = selected_offical != null;
            dialog_result = true;
            await Navigation.PopModalAsync();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // With no players the array is empty and Min yields null instead of throwing.
            var sizes = new double?[this.playerCount];

            for (int i = 0; i < this.playerCount; i++)
            {
                var button = (Button)this.FindByName("team_player_" + (i + 1) + "");
                var textWidth = this.MeasureButtonWidth(button);

                sizes[i] = textWidth;
            }

            // Min over double? skips nulls and gives the smallest measured width among the first
            // playerCount buttons.
            var sizereal = sizes.Min();

            // normalise all font sizes: every one of them gets the text size the widths are
            // measured at (see MeasureButtonWidth), not a width.
            for (int i = 0; i < this.playerCount; i++)
            {
                var button = (Button)this.FindByName("team_player_" + (i + 1) + "");

                button.FontSize = Device.GetNamedSize(MeasuredTextSize, button);
            }
        }

        async private void team_player_Clicked(object sender, EventArgs e)
        {
            // The popup starts from the button's current label.
            var button = (Button)sender;
            var popup = new FullPlayerSelect(button.Text);
            await Navigation.PushPopupAsync(popup);
            // await binds before as, so a result that is not a string counts as null, which leaves
            // the page open and the button unchanged.
            var returnData = await popup.PopupResult as string;

            if (returnData != null)
            {
                // The button is relabelled with the popup's string before Select, while the mapped
                // team member stays the one set up in the constructor.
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

                    check_button.FontSize = Device.GetNamedSize(MeasuredTextSize, check_button);
                }

                Debug.WriteLine("Valid Data: " + returnData);
                Select(button);
            }
            else
            {
                Debug.WriteLine("Invalid Data");
            }
        }

        async private void team_official_Clicked(object sender, EventArgs e)
        {
            var button = (Button)sender;
            // Same flow as team_player_Clicked but with the official popup; the font reset below
            // covers the player buttons, as in that handler.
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

                    check_button.FontSize = Device.GetNamedSize(MeasuredTextSize, check_button);
                }

                Debug.WriteLine("Valid Data: " + returnData);
                Select(button);
            }
            else
            {
                Debug.WriteLine("Invalid Data");
            }
        }

        async private void cmdCancel_Clicked(object sender, EventArgs e)
        {
            // Reads three stored navigation values, each null when unset, and sends them in one
            // request only when the network check passes; otherwise it shows a message.
            var parameters = new Hashtable();
            parameters.Add("action", CrossSettings.Current.GetValueOrDefault(APPFIELDS.NAVIGATE_USER_ACTION, null));
            parameters.Add("id_matches_live", CrossSettings.Current.GetValueOrDefault(APPFIELDS.NAVIGATE_USER_ID_MATCH, null));
            parameters.Add("id", CrossSettings.Current.GetValueOrDefault(APPFIELDS.NAVIGATE_USER_ID, null));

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
            // Nothing chosen: the caller reads dialog_result false.
            await Navigation.PopModalAsync();
        }

        /// <summary>
        /// Width of the label at the same named size the fonts are set to, plus 20 for padding:
        /// text 80 wide gives 100.
        /// </summary>
        private double MeasureButtonWidth(Button button)
        {
            return TextMeasure.Measure(button.Text,
                FontAttributes.None,
                MeasuredTextSize).Width + 20;
        }

        /// <summary>
        /// Medium on phones, Large on tablets and every other idiom.
        /// </summary>
        private static NamedSize MeasuredTextSize => Device.Idiom == TargetIdiom.Phone
                ? NamedSize.Medium
                : NamedSize.Large;

        /// <summary>
        /// An as-cast with a null check, so a number with no matching button is ignored.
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
