/*
 * Shows a modal page for choosing a player card sanction that is stricter than the player's
 * current card. The constructor turns all four sanction buttons off, then turns back on those
 * allowed for the given current card. Expulsion and disqualification are offered only when
 * show_topsanction is true and lite is false. Each button handler stores its card in dialog_result
 * and pops the modal, so a caller can read the choice after the page closes.
 */
using System;
using TelviRa.Model.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SanctionSelect : ContentPage
    {
        /// <summary>
        /// Gets the chosen card when a button handler runs. Cancel sets it to None.
        /// </summary>
        public enums.enum_player_cards dialog_result { get; set; }

        public SanctionSelect(enums.enum_player_cards sanction, bool lite, bool show_topsanction = true)
        {
            InitializeComponent();

            // Every sanction button starts disabled, so the default branch, or any value not
            // matched below, leaves all four unusable.
            cmdWarning.IsEnabled = false;
            cmdSanction.IsEnabled = false;
            cmdExpultion.IsEnabled = false;
            cmdDisqualification.IsEnabled = false;

            // Example: for Yellow with show_topsanction true and lite false, warning stays off
            // while sanction, expulsion and disqualification are on. With lite true, only sanction
            // is on.
            switch (sanction)
            {
                case enums.enum_player_cards.None:
                    cmdWarning.IsEnabled = true;
                    cmdSanction.IsEnabled = true;
                    if (show_topsanction && !lite)
                    {
                        cmdExpultion.IsEnabled = true;
                        cmdDisqualification.IsEnabled = true;
                    }
                    break;
                case enums.enum_player_cards.Yellow:
                    cmdWarning.IsEnabled = false;
                    cmdSanction.IsEnabled = true;
                    if (show_topsanction && !lite)
                    {
                        cmdExpultion.IsEnabled = true;
                        cmdDisqualification.IsEnabled = true;
                    }
                    break;
                case enums.enum_player_cards.Red:
                    cmdWarning.IsEnabled = false;
                    cmdSanction.IsEnabled = false;
                    if (show_topsanction && !lite)
                    {
                        cmdExpultion.IsEnabled = true;
                        cmdDisqualification.IsEnabled = true;
                    }
                    break;
                // Red_Yellow_1 and Red_Yellow_2 are handled the same way: disqualification is the
                // only button that can be enabled.
                case enums.enum_player_cards.Red_Yellow_1:
                    cmdWarning.IsEnabled = false;
                    cmdSanction.IsEnabled = false;
                    if (show_topsanction && !lite)
                    {
                        cmdExpultion.IsEnabled = false;
                        cmdDisqualification.IsEnabled = true;
                    }
                    break;
                case enums.enum_player_cards.Red_Yellow_2:
                    cmdWarning.IsEnabled = false;
                    cmdSanction.IsEnabled = false;
                    if (show_topsanction && !lite)
                    {
                        cmdExpultion.IsEnabled = false;
                        cmdDisqualification.IsEnabled = true;
                    }
                    break;
                // At Red_Yellow_3 no sanction button is enabled.
                case enums.enum_player_cards.Red_Yellow_3:
                    cmdWarning.IsEnabled = false;
                    cmdSanction.IsEnabled = false;
                    if (show_topsanction && !lite)
                    {
                        cmdExpultion.IsEnabled = false;
                        cmdDisqualification.IsEnabled = false;
                    }
                    break;
                default:
                    break;
            }
        }

        private void cmdWarning_Clicked(object sender, EventArgs e)
        {
            dialog_result = enums.enum_player_cards.Yellow;
            Navigation.PopModalAsync();
        }

        private void cmdSanction_Clicked(object sender, EventArgs e)
        {
            dialog_result = enums.enum_player_cards.Red;
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// Expulsion records Red_Yellow_2 and disqualification records Red_Yellow_3. No handler on
        /// this page ever returns Red_Yellow_1.
        /// </summary>
        private void cmdExpultion_Clicked(object sender, EventArgs e)
        {
            dialog_result = enums.enum_player_cards.Red_Yellow_2;
            Navigation.PopModalAsync();
        }

        private void cmdDisqualification_Clicked(object sender, EventArgs e)
        {
            dialog_result = enums.enum_player_cards.Red_Yellow_3;
            Navigation.PopModalAsync();
        }

        private void cmdCancel_Clicked(object sender, EventArgs e)
        {
            // Cancel reports None, so no new card is chosen even if the player already has one.
            dialog_result = enums.enum_player_cards.None;
            Navigation.PopModalAsync();
        }
    }
}
