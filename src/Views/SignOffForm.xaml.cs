/*
 * Builds the sign-off page for the current match. It collects each team's captains (or field
 * captains when a team has none) and the available team and match officials, sorts them by a fixed
 * role order and adds one toggle button per person. Tapping a button opens a SignOffPad for that
 * person. When the pad closes, the button's check and the Confirm button's visibility are worked
 * out again from the match. Confirm asks the user, marks the match signed off and saves it, then
 * one second later calls Sign with hide as its callback so the busy indicator can be cleared.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using TelviRa.Helper;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TelviRa.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace TelviRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignOffForm : ContentPage
    {
        /// <summary>
        /// Current match, taken from Variables.gm when the page is built; every list, check and
        /// save on this page works on it.
        /// </summary>
        private MatchModel mm;
        /// <summary>
        /// Time of the last accepted OK or Confirm press; it starts at DateTime.MinValue, so the
        /// first press always passes Button_Press_Delay.
        /// </summary>
        DateTime button_delay;
        const int BUTTON_WAIT = 1;
        public SignOffForm()
        {
            InitializeComponent();
            mm = Variables.gm.current_match;
            // Sort order for the buttons: a person's position is the index of their role here, so
            // Score Keeper entries come first and Referee 1 last.
            List<string> preferences = new List<string>() {
        "Score Keeper",
        "Score Keeper 1",
        "Score Keeper 2",
        "Captain",
        "Coach",
        "Assistant Coach",
        "Doctor",
        "Medic",
        "Field Deputy",
        "Physiotherapist",
        "Referee 2",
        "Referee 1",
    };
            List<object> items = new List<object>();

            // Add Captains who we have
            var query = mm.home_team.players.Where(n => n.captain == true);
            // If no captains then look for field captains 
            if (query.Count() == 0)
            {
                // The fallback replaces the query rather than adding to it, so a team that has a
                // captain never lists its field captains.
                query = mm.home_team.players.Where(n => n.field_captain == true);
            }
            items.AddRange(query);

            // The away team follows the same rule; reassigning query does not touch the home
            // results, because AddRange has already copied them into items.
            query = mm.away_team.players.Where(n => n.captain == true);
            // If no captains then look for field captains 
            if (query.Count() == 0)
            {
                query = mm.away_team.players.Where(n => n.field_captain == true);
            }
            items.AddRange(query);

            // Only officials flagged available are listed. Away and match officials are first
            // ordered by role name, which only matters between equal preference positions, since
            // OrderBy keeps ties in input order.
            var officials = mm.home_team.officials.Where(n => n.available == true);
            items.AddRange(officials);

            officials = mm.away_team.officials.Where(n => n.available == true).OrderBy(n => n.role);
            items.AddRange(officials);

            officials = mm.officials.Where(n => n.available).OrderBy(n => n.role);
            items.AddRange(officials);

            // A role missing from preferences gives -1, so such people sort ahead of Score Keeper
            // (0). For example, a Captain (3) comes before a Referee 1 (11). Anything that is not
            // a PlayerModel is cast to OfficialModel.
            items = items.OrderBy(item =>
            {
                int result = -1;
                if (item.GetType() == typeof(PlayerModel))
                {
                    PlayerModel p = (PlayerModel)item;
                    result = preferences.IndexOf(p.role);
                }
                else
                {
                    OfficialModel o = (OfficialModel)item;
                    result = preferences.IndexOf(o.role);
                }

                return result;
            }).ToList();

            foreach(var item in items)
            {
                if (item.GetType() == typeof(PlayerModel))
                {
                    PlayerModel p = (PlayerModel)item;
                    if (p.side == TelviRa.Model.Enums.enums.Home_Away.Home)
                    {
                        // The player's button shows only the team name plus Captain SignOff; for a
                        // home team named Lions it reads Lions Captain SignOff. The third argument
                        // is not read by AddPlayer.
                        AddPlayer(p, mm.home_team.name + " Captain SignOff", "Home Captain");


                    }
                    else
                    {
                        AddPlayer(p, mm.away_team.name + " Captain SignOff", "Visitor Captain");
                    }
                }
                else
                {
                    OfficialModel o = (OfficialModel)item;
                    if (o.side == TelviRa.Model.Enums.enums.Home_Away.Home)
                    {
                        // Home officials are labelled with the home team's name.
                        AddOfficials(o, mm.home_team.name, "Home");
                    }
                    else
                    {
                        // Officials from the away side and from the match both go through this
                        // branch; only the away side's carry the team name. The side argument is
                        // not read by AddOfficials.
                        AddOfficials(o, o.side == TelviRa.Model.Enums.enums.Home_Away.Away ? mm.away_team.name : "", "Home");
                    }
                }
            }

            if (mm.match_signoff_complete)
            {
                cmdConfirm.IsVisible = false;
            }

            // This check alone decides the visibility: Confirm is shown only when Can_Sign_Off is
            // true and the match is not yet signed off.
            if (mm.Can_Sign_Off() && !mm.match_signoff_complete)
            {
                cmdConfirm.IsVisible = true;
            }
            else
            {
                cmdConfirm.IsVisible = false;
            }

            // Lite matches skip the reserve check. Otherwise a warning is raised when
            // reserve_match.xml is missing, or when it loads with neither side's first-set score
            // above zero.
            if (!mm.IsLite)
            {
                string base_path = Variables.gm.GetBasePath(Variables.gm.current_match.match_information.File_Match_Number, true);
                string filepath = Path.Combine(base_path, "reserve_match.xml");
                if (File.Exists(filepath))
                {
                    TelviRa.Model.Match.Reserve.ReserveModel rm = TelviRa.Model.Match.Reserve.ReserveModel.Load(filepath);
                    if (rm.home_set1_score <= 0 && rm.away_set1_score <= 0)
                    {
                        // The alert is posted to the main thread rather than awaited, because a
                        // constructor cannot await.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await DisplayAlert("Warning", "Reserve Match Data not populated", "OK");
                        });
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert("Warning", "Reserve Match Data not populated", "OK");
                    });
                }
            }
        }

        /// <summary>
        /// Adds a button only for officials with Allowed_Signoff set; others get none. The label is
        /// text, last name, first name and the translated role in brackets, and the button starts
        /// checked when end_signoff already holds a value.
        /// </summary>
        private void AddOfficials(OfficialModel p, string text, string side)
        {
            CustomRenderer.FlatButton cmd = null;
            string lastRole = "";
            int roleIndex = 0;

            if (p.Allowed_Signoff)
            {
                // lastRole and roleIndex are locals that start fresh on every call, so the role is
                // compared against an empty string and role_index becomes 1 for any non-empty
                // role.
                if (p.role != lastRole)
                {
                    lastRole = p.role;
                    roleIndex = 1;
                }

                p.role_index = roleIndex;

                cmd = new CustomRenderer.FlatButton()
                { 
                    Text = text + " " + p.last_name + " " + p.first_name + " (" + Translate.Trans_Role(p.role) + ")",
                    Style = (Style)Application.Current.Resources["OKButtonFullStyle"],
                };

                if (!String.IsNullOrEmpty(p.end_signoff))
                {
                    cmd.Checked = true;
                }
                else
                {
                    cmd.Checked = false;
                }

                cmd.official = p;
                cmd.Clicked += cmdCaptainSign_Clicked;
                ListView.Children.Add(cmd);
            }

        }

        /// <summary>
        /// Adds a captain's button labelled with text alone. It starts checked when the player
        /// already has an end_signoff value, and it keeps the player so the click handler can open
        /// the right pad.
        /// </summary>
        private void AddPlayer(PlayerModel p, string text, string sign_out)
        {
            CustomRenderer.FlatButton cmd = null;
            string lastRole = "";
            int roleIndex = 0;

            // Both sides of this test are constants, so role_index is always set to 1.
            if ("captain" != lastRole)
            {
                lastRole = "captain";
                roleIndex = 1;
            }

            p.role_index = roleIndex;

            cmd = new CustomRenderer.FlatButton()
            {
                Text = text,
                Style = (Style)Application.Current.Resources["OKButtonFullStyle"],
            };

            if (!String.IsNullOrEmpty(p.end_signoff))
            {
                cmd.Checked = true;
            }
            else
            {
                cmd.Checked = false;
            }

            cmd.player = p;
            cmd.Clicked += cmdCaptainSign_Clicked;
            ListView.Children.Add(cmd);

        }

        /// <summary>
        /// Returns true when no modal is open or the top modal is of a different type than
        /// modalPage. Only the type is compared, so while any SignOffPad is on top, a second one is
        /// not pushed.
        /// </summary>
        private bool FixDoubleClick(object modalPage)
        {
            // Work around double click as Xamarin.Forms bug going to modal twice
            if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack[Navigation.ModalStack.Count - 1].GetType() != modalPage.GetType())
            {
                return true;
            }
            return false;
        }

        private void cmdCaptainSign_Clicked(object sender, EventArgs e)
        {
            CustomRenderer.FlatButton button = (CustomRenderer.FlatButton)sender;
            SignOffPad modalPage = null;

            // Each button carries either a player or an official; a null player means the official
            // is used.
            if (button.player != null)
            {
                modalPage = new SignOffPad(button.player);
            }
            else
            {
                modalPage = new SignOffPad(button.official);
            }

            if (FixDoubleClick(modalPage))
            {
                // The handler is attached before the push so that the closing pad updates this
                // button. Its check follows whether the result now has an end_signoff, and Confirm
                // is shown only if the match can be signed off and is not already complete.
                modalPage.Disappearing += (sender2, e2) =>
                {
                    if (modalPage.Player_Result != null)
                    {
                        if (!String.IsNullOrEmpty(modalPage.Player_Result.end_signoff))
                        {
                            button.Checked = true;
                        }
                        else
                        {
                            button.Checked = false;
                        }

                        if (mm.Can_Sign_Off() && !mm.match_signoff_complete)
                        {
                            cmdConfirm.IsVisible = true;

                        }
                        else
                        {
                            cmdConfirm.IsVisible = false;
                        }
                    }
                    else
                    {
                        // When Player_Result is null, the official result is read instead.
                        if (!String.IsNullOrEmpty(modalPage.Official_Result.end_signoff))
                        {
                            button.Checked = true;
                        }
                        else
                        {
                            button.Checked = false;
                        }

                        if (mm.Can_Sign_Off() && !mm.match_signoff_complete)
                        {
                            cmdConfirm.IsVisible = true;

                        }
                        else
                        {
                            cmdConfirm.IsVisible = false;
                        }
                    }
                };

            // The push happens only when the guard passes, and it is not awaited.
            Navigation.PushModalAsync(modalPage);
            }
        }

        private bool Button_Press_Delay()
        {
            // A press is accepted only when more than Variables.BUTTON_WAIT milliseconds have
            // passed since the last accepted one, and acceptance restarts the window. With a wait
            // of 500, a press 300 ms after the previous one returns false and leaves button_delay
            // unchanged.
            if (button_delay.AddMilliseconds(Variables.BUTTON_WAIT) < DateTime.Now)
            {
                button_delay = DateTime.Now;
                return true;
            }

            return false;
        }

        private void cmdOK_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                // Closes the top modal page; the pop is not awaited.
                Navigation.PopModalAsync();
            }
        }

        private void cmdConfirm_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                // DisplayAlert returns a Task<bool> that completes with true for Yes. The rest
                // runs in a continuation rather than after an await, so UI changes inside it go
                // through BeginInvokeOnMainThread.
                var answer = DisplayAlert("Confirm!", "Are You Sure?", "Yes", "No");
                answer.ContinueWith(task =>
                {
                    if (task.Result == true)
                    {
                        try
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // Confirm is disabled while signing runs; in this method it is
                                // enabled again only in the catch below.
                                cmdConfirm.IsEnabled = false;
                                show_indicator();
                            });
                        }
                        catch (Exception ex)
                        {
                            Crashes.TrackError(ex);
                        }
                        // The locked flag is saved before signing begins, so the match stays
                        // signed off even if signing later fails. If Sign throws, the exception is
                        // caught, logged and shown, and the match is saved again.
                        mm.match_signoff_complete = true;
                        mm.Save(saveAll: true);
                        // Signing starts from a one-shot timer one second later; returning false
                        // at the end stops the timer after this single run.
                        Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                        {

                            // Generate full path for the file
                            string path = (Path.Combine(mm.base_path, mm.match_information.File_Match_Number + ".xml"));
                            try
                            {
                                // hide is passed as the callback; through it the indicator is
                                // cleared only if Sign invokes it. When Sign throws, the catch
                                // clears the indicator and re-enables Confirm.
                                Variables.gm.Sign(path, true, hide, true);
                            }
                            catch (Exception ex)
                            {
                                // On failure the indicator is turned off, Confirm is enabled again
                                // and the error message is shown to the user.
                                hide_indicator();
                                cmdConfirm.IsEnabled = true;
                                DisplayAlert("Warning", ex.Message, "OK");
                                mm.Save(saveAll: true);
                                Crashes.TrackError(ex);
                            }

                            return false;
                        });

                    }
                });
            }
        }

        /// <summary>
        /// Completion callback given to Sign. The file list it receives is ignored, and the
        /// indicator is hidden on the main thread.
        /// </summary>
        public void hide(System.Collections.ObjectModel.ObservableCollection<MatchModelFileInfo> file_list)
        {

            Device.BeginInvokeOnMainThread(() =>
            {
                hide_indicator();
            });

        }

        private void show_indicator()
        {
            // The visibility check makes repeated calls do nothing; the stack, spinner and frame
            // are always switched together.
            if (!act_stack.IsVisible)
            {
                act_stack.IsVisible = true;
                act_activity.IsRunning = true;
                act_frame.IsVisible = true;
            }
        }

        private void hide_indicator()
        {

            // Mirrors show_indicator, so hiding twice, as the callback and the catch both can, is
            // harmless.
            if (act_stack.IsVisible)
            {
                act_stack.IsVisible = false;
                act_activity.IsRunning = false;
                act_frame.IsVisible = false;
            }
        }

        /// <summary>
        /// Opens the full results page with the same modal-type guard, but without the press delay.
        /// </summary>
        private void cmdResult_Clicked(object sender, EventArgs e)
        {
            var modalPage = new FullResults();
            if (FixDoubleClick(modalPage))
            {
                Navigation.PushModalAsync(modalPage);
            }
        }


    }
}
