/*
 * A Xamarin.Forms page for editing the officials of the current match: either the match-wide list
 * (Home_Away.None) or one team's list (Home or Away). The constructor binds ViewOfficials to the
 * list for the chosen side and fills the Info text from counts on the match model. Adding, editing
 * and deleting officials go through modal pages or a confirmation alert, and each changes that
 * same bound list. Leaving through Done or the hardware back button validates the officials, marks
 * official setup as complete or not complete for that side, and saves the match. The
 * BackButtonPressed flag blocks a second exit while one is being handled, and OnAppearing clears
 * it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviRa.Model.Enums;
using TelviRa.Model.Interface;
using TelviRa.Model;
using TelviRa.Validation;
using TelviRa.Views.Alerts;
using Rg.Plugins.Popup.Services;

namespace TelviRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MatchSetupOfficialsV2 : TitleMenuOKCancelContentPageNoScroll
    {
        /// <summary>
        /// Looks up localized strings by key through ProvideValue; every menu label, alert and
        /// summary format on this page comes from it.
        /// </summary>
        private ResX.TranslateExtension trans = new ResX.TranslateExtension();
        /// <summary>
        /// Built from Variables.gm.current_match when the page is created. All list changes, select
        /// actions, setup-complete actions and the Save call go through this object and its mm
        /// model.
        /// </summary>
        MatchSetupInterfaceModel ms = new MatchSetupInterfaceModel(Variables.gm.current_match);

        /// <summary>
        /// Chooses the list: None means the match officials, Home or Away means that team's
        /// officials through ms.mm.Side(home_away).
        /// </summary>
        private enums.Home_Away home_away = enums.Home_Away.None;
        /// <summary>
        /// Set on entry to OnBackButtonPressed so a second press is ignored until the current
        /// validation path resets it.
        /// </summary>
        private bool BackButtonPressed;


        /// <summary>
        /// Sets up the menu and Done button, then binds the list for the given side. OK and Cancel
        /// are hidden, so Done and the hardware back button are the ways out.
        /// </summary>
        public MatchSetupOfficialsV2(enums.Home_Away home_away)
        {
            InitializeComponent();

            Disable_Banner = true;


            this.TitleImg_Visible = false;
            this.Info_Visible = true;

            this.Menu_Visible = true;

            this.Menu1_Visible = true;
            this.Menu1_Text = trans.ProvideValue("MSG_SELECT_ALL");
            this.Menu1_Command = new Command(SELECT_ALL_Command_Click);
            this.Menu2_Visible = true;
            this.Menu2_Text = trans.ProvideValue("MSG_SELECT_NONE");
            this.Menu2_Command = new Command(SELECT_NONE_Command_Click);

            this.Menu3_Visible = true;
            this.Menu3_Text = trans.ProvideValue("MSG_ADD_OFFICIAL"); ;
            this.Menu3_Command = new Command(ADD_OFFICIAL_Command_Click);

            // Done runs the same validation and save path as the hardware back button.
            this.Done_Command = new Command(Done_Command_Click);
            this.Done_Visible = true;

            this.OK_Visible = false;
            this.Cancel_Visible = false;


            this.home_away = home_away;
            BackButtonPressed= false; 


            // Any value other than None, Home or Away leaves ItemsSource unset.
            if (this.home_away == enums.Home_Away.None)
            {
                ViewOfficials.ItemsSource = ms.officials;
            }
            else if (this.home_away == enums.Home_Away.Home)
            {
                ViewOfficials.ItemsSource = ms.mm.home_team.officials;
            }
            else if (this.home_away == enums.Home_Away.Away)
            {
                ViewOfficials.ItemsSource = ms.mm.away_team.officials;
            }
            // Fills Info_Text with the starting counts before the page is shown.
            Update_Total_Selcted();
        }

        /// <summary>
        /// Opens AddOfficial for a new entry and appends the result to the list for this side.
        /// </summary>
        private void ADD_OFFICIAL_Command_Click()
        {
            // In debug mode, fixed sample officials are appended straight to the list and the
            // method returns without opening a dialog.
            if (Variables.DEBUG_AUTO_ADD_PEOPLE == true)
            {
                if (this.home_away == enums.Home_Away.None)
                {
                    this.ms.officials.Add(new OfficialModel("", "Referee 1", "Referee", "1"));
                    this.ms.officials.Add(new OfficialModel("", "Referee 2", "Referee", "2"));

                }
                else
                {


                    this.ms.mm.Side(home_away).officials.Add(new OfficialModel("", "Coach", "Coach", "1"));
                    this.ms.mm.Side(home_away).officials.Add(new OfficialModel("", "Score Keeper 1", "Score", "Keeper"));
                    this.ms.mm.Side(home_away).officials.Add(new OfficialModel("", "Score Keeper 2", "Score", "Keeper"));
                    this.ms.mm.Side(home_away).officials.Add(new OfficialModel("", "Field Deputy", "Field", "Deputy"));


                }
                return;
            }
            AddOfficial modalPage = new AddOfficial();

            // The modal is pushed only when FixDoubleClick accepts it. GlobalRole or TeamRole then
            // sets the role choices to match-level or team-level.
            if (FixDoubleClick(modalPage))
            {
                modalPage.Add_New();
                Navigation.PushModalAsync(modalPage);

                if (this.home_away == enums.Home_Away.None)
                {
                    modalPage.GlobalRole();
                }
                else
                {
                    modalPage.TeamRole();
                }
            }
           
          
            // Runs when the modal closes. The new official is stored only if the dialog reports
            // DialogResult true.
            modalPage.Disappearing += (sender2, e2) =>
          {
              if (modalPage.DialogResult == true)
              {
                  // The official is stamped with this page's side; it is None for match officials.
                  modalPage.offical.side = home_away;
                  if (this.home_away == enums.Home_Away.None)
                  {
                      this.ms.officials.Add(modalPage.offical);
                  }
                  else 
                  {
                      this.ms.mm.Side(home_away).officials.Add(modalPage.offical);
                  }
                  // After the match has started, each addition is also logged as a match comment
                  // with the current set id and both set scores.
                  if (ms.mm.match_stared == true)
                  {
                      ms.mm.comments.Add(new Comment("Official: " + modalPage.offical.first_name + " " + modalPage.offical.last_name + " (" + modalPage.offical.role + ") Added", home_away, ms.mm.current_set_id, ms.mm.current_set.home_team_score, ms.mm.current_set.away_team_score));
                  }
                

              }
          };

        }

        /// <summary>
        /// Any switch change in the list recounts the summary.
        /// </summary>
        private void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            Update_Total_Selcted();
        }

        /// <summary>
        /// Button_Press_Delay must return true, so a rapid repeat press is dropped.
        /// </summary>
        private void Done_Command_Click()
        {
            if (Button_Press_Delay() == true)
                OnBackButtonPressed();
        }

        /// <summary>
        /// Applies to the list for this page's side.
        /// </summary>
        private void SELECT_ALL_Command_Click()
        {
            if (Button_Press_Delay() == true)
                ms.Action_Select_All_Officials(home_away);
        }

        private void SELECT_NONE_Command_Click()
        {
            if (Button_Press_Delay() == true)
                ms.Action_Select_None_Officials(home_away);
        }

        #region Command Buttons

        /// <summary>
        /// Edits a clone of the tapped official, so cancelling the dialog leaves the original
        /// untouched. On OK the original is replaced at its own index to keep list order: an
        /// official at index 2 is removed, and the edited copy is inserted back at index 2.
        /// </summary>
        public void OnEdit_ViewOfficials(object sender, EventArgs e)
        {
            var mi = ((MenuItem)sender);
            OfficialModel off = ((OfficialModel)mi.CommandParameter);
            AddOfficial modalPage = new AddOfficial();

            if (FixDoubleClick(modalPage))
            {
                if (this.home_away == enums.Home_Away.None)
                {
                    modalPage.GlobalRole();
                }
                else
                {
                    modalPage.TeamRole();
                }
                // The clone goes to the dialog, and the Disappearing handler later swaps it in for
                // off.
                modalPage.Update((OfficialModel)off.Clone());
                Navigation.PushModalAsync(modalPage);
            }
            modalPage.Disappearing += (sender2, e2) =>
            {
                if (modalPage.DialogResult == true)
                {
                    if (this.home_away == enums.Home_Away.None)
                    {
                        int index = ms.officials.IndexOf(off);
                        ms.officials.Remove(off);
                        ms.officials.Insert(index, modalPage.offical);
                    }
                    else
                    {
                        int index = ms.mm.Side(home_away).officials.IndexOf(off);
                        ms.mm.Side(home_away).officials.Remove(off);
                        ms.mm.Side(home_away).officials.Insert(index, modalPage.offical);
                    }
                    if (ms.mm.match_stared == true)
                    {
                        // As with additions, edits are logged as a comment only after the match
                        // has started.
                        ms.mm.comments.Add(new Comment("Official: " + modalPage.offical.first_name + " " + modalPage.offical.last_name + " (" + modalPage.offical.role + ") Updated", home_away, ms.mm.current_set_id, ms.mm.current_set.home_team_score, ms.mm.current_set.away_team_score));

                    }
                    // Recounts because an edit can change a role or the availability of an
                    // official.
                    Update_Total_Selcted();

                }
            };
        }

        /// <summary>
        /// Deleting is allowed only before the match starts. After that, an alert is shown and
        /// nothing is removed.
        /// </summary>
        public void OnDelete_ViewOfficials(object sender, EventArgs e)
        {

            if (ms.mm.match_stared == false)
            {

                var mi = ((MenuItem)sender);
                // The confirmation text formats the tapped item (mi.CommandParameter) into the
                // MSG_CONFIRM_DELETE string.
                Task<bool> confirm_delete = DisplayAlert(trans.ProvideValue("MSG_CONFIRM"), " " + String.Format(trans.ProvideValue("MSG_CONFIRM_DELETE"), mi.CommandParameter), trans.ProvideValue("MSG_YES"), trans.ProvideValue("MSG_NO"));


                // The removal runs only after the user answers, and only on a yes. The list
                // removed from depends on the side. ContinueWith does not run on the UI thread,
                // so the bound list is changed through Device.BeginInvokeOnMainThread.
                confirm_delete.ContinueWith((Task<bool> task) =>
                {

                    if (task.Result)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (this.home_away == enums.Home_Away.None)
                            {
                                ms.officials.Remove((OfficialModel)mi.CommandParameter);
                            }
                            else if (this.home_away == enums.Home_Away.Home)
                            {
                                ms.home_team_officials.Remove((OfficialModel)mi.CommandParameter);
                            }
                            if (this.home_away == enums.Home_Away.Away)
                            {
                                ms.away_team_officials.Remove((OfficialModel)mi.CommandParameter);
                            }
                        });
                        

                    }
                }
                );
            }
            else
            {
                DisplayAlert(trans.ProvideValue("MSG_ALERT"), trans.ProvideValue("MSG_CANNOT_DELETE_STARTED"), trans.ProvideValue("MSG_OK"));

            }
        }
         
        #endregion

        /// <summary>
        /// Builds the Info_Text summary from the model's Available* counts. The match list fills
        /// MSO_LBL_SUMMARY1 with linesman, referee and observer counts, in that order. A team list
        /// fills MSO_LBL_SUMMARY2 with seven counts, from coach through field deputy.
        /// </summary>
        private void Update_Total_Selcted()
        {
            int selected = 0, selected_coach = 0, selected_assistant_coach = 0,
                selected_medics = 0, selected_doctor = 0, selected_scorekeeper = 0, selected_physio = 0, selected_fielddeputy = 0;

            int selected_referee = 0;
            int selected_lineman = 0;
            int selected_observers = 0;
            string info_text = "";

            if (home_away == enums.Home_Away.None)
            {

                selected = ms.mm.AvailableOfficialCount;

                selected_referee = ms.mm.AvailableRefereeCount;
                selected_lineman = ms.mm.AvailableLinesmanCount;
                selected_observers = ms.mm.AvailableObserverCount;

               
                info_text = String.Format(trans.ProvideValue("MSO_LBL_SUMMARY1"), selected_lineman.ToString(), selected_referee.ToString(), selected_observers.ToString()); 
            }
            else
            {

                selected = ms.mm.Side(home_away).AvailableOfficialCount;
                selected_coach = ms.mm.Side(home_away).AvailableCoachCount;
                selected_assistant_coach = ms.mm.Side(home_away).AvailableAssistantCoachCount;
                selected_medics = ms.mm.Side(home_away).AvailableMedicCount;
                selected_doctor = ms.mm.Side(home_away).AvailableDoctorCount;
                selected_scorekeeper = ms.mm.Side(home_away).AvailableScoreKeeperCount;
                selected_physio = ms.mm.Side(home_away).AvailablePhysioCount;
                selected_fielddeputy = ms.mm.Side(home_away).AvailableFieldDeputyCount;
                info_text = String.Format(trans.ProvideValue("MSO_LBL_SUMMARY2"), selected_coach.ToString(), selected_assistant_coach.ToString(), selected_medics.ToString(), selected_doctor.ToString(), selected_scorekeeper.ToString(), selected_physio.ToString(), selected_fielddeputy.ToString());


            }
            Info_Text = info_text;

        }

        #region Back Button

        /// <summary>
        /// Exit path for both Done and the hardware back button. When validation passes, setup is
        /// marked complete, the match is saved and base handling runs. Otherwise a MatchSetupAlert
        /// popup decides the outcome, and true is returned so the page stays until that popup
        /// closes.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {

            // Ignores the call while an earlier one has not yet reset the flag.
            if (this.BackButtonPressed == false)
            {
                this.BackButtonPressed = true;

                ValidationResults res = null;
                // A team page validates only that side's officials, and the match page validates
                // the match officials.
                if(home_away != enums.Home_Away.None)
                {
                    res = ms.mm.Side(home_away).ValidateOfficials();
                }
                else
                {
                    res = ms.mm.ValidateOfficials();
                }
                // Lite matches clear has_errors, so they always take the success path.
                if (Variables.gm.current_match.IsLite)
                {
                    res.has_errors = false;
                }
                if (res.has_errors == false)
                {
                    // The save file path comes from the match's File_Match_Number.
                    String path = Variables.gm.SavePath(Variables.gm.current_match.match_information.File_Match_Number);
                    if (this.home_away == enums.Home_Away.Home)
                    {
                        ms.Action_Home_Official_Setup_Complete();
                    }
                    else if (this.home_away == enums.Home_Away.Away)
                    {
                        ms.Action_Away_Official_Setup_Complete();
                    }
                    else
                    {
                        ms.Action_Official_Setup_Complete();
                    }

                    // The complete state is saved before the flag is reset and base navigation
                    // runs.
                    ms.Save(path);
                    BackButtonPressed = false;
                    return base.OnBackButtonPressed();
                }
                else
                {

                    // The popup shows the validation results. Its dialog_result picks between
                    // leaving with setup marked not complete (false) and staying to fix the
                    // problems (true).
                    MatchSetupAlert modalPage = new MatchSetupAlert(res, this.home_away);

                    modalPage.Disappearing += (sender2, e2) =>
                    {
                        if (modalPage.dialog_result == false)
                        {
                            // Leaving anyway marks this side as not complete, saves, and closes
                            // the page.
                            String path = Variables.gm.SavePath(Variables.gm.current_match.match_information.File_Match_Number);
                            if (this.home_away == enums.Home_Away.Home)
                            {
                                ms.Action_Home_Official_Setup_Not_Complete();
                            }
                            else if (this.home_away == enums.Home_Away.Away)
                            {
                                ms.Action_Away_Official_Setup_Not_Complete();
                            }
                            else
                            {
                                ms.Action_Official_Setup_Not_Complete();
                            }
                            BackButtonPressed = false;
                            ms.Save(path);

                            // Closes this modal page from the main thread once the popup has gone.
                            Device.BeginInvokeOnMainThread(async () => await Navigation.PopModalAsync());

                        }
                        else
                        {

                            // Staying also marks the side as not complete but does not save. The
                            // errors are then written to the page.
                            if (this.home_away == enums.Home_Away.Home)
                            {
                                ms.Action_Home_Official_Setup_Not_Complete();
                            }
                            else if (this.home_away == enums.Home_Away.Away)
                            {
                                ms.Action_Away_Official_Setup_Not_Complete();
                            }
                            else
                            {
                                ms.Action_Official_Setup_Not_Complete();
                            }
                            String error = "";
                            bool has_errors = false;
                           
                            // The messages (ValidateOfficials writes them to res.errors) and any
                            // per-team ones are joined with CRLF, with no separator before the
                            // first one. For example, "A" then "B" gives "A\r\nB". has_errors
                            // becomes true for any item, so the label shows whenever a list is
                            // non-empty.
                            foreach (ValidationItem item in res.errors)
                            {
                                if (item.section == "home_team_sig")
                                {
                                    has_errors = true;
                                }
                                if (error == "")
                                {
                                    error = error  + item.message;
                                    has_errors = true;
                                }
                                else
                                {
                                    error = error + "\r\n" + item.message;
                                    has_errors = true;
                                }
                            }
                            // Messages from res.away_team are appended after the general errors,
                            // using the same CRLF joining.
                            foreach (ValidationItem item1 in res.away_team)
                            {
                                if (item1.section == "away_team_sig")
                                {
                                    has_errors = true;
                                }
                                if (error == "")
                                {
                                    error = error + item1.message;
                                    has_errors = true;
                                }
                                else
                                {
                                    error = error + "\r\n" + item1.message;
                                    has_errors = true;
                                }
                            }
                            // The text is always replaced, even with an empty string. This method
                            // only makes the label visible and never hides it.
                            lblTeam_error.Text = error;
                            if (has_errors == true)
                            {
                                lblTeam_error.IsVisible = true;

                            }
                            // Clearing the flag lets the user press Done again after fixing the
                            // officials.
                            BackButtonPressed = false;
                        }
                    };

                    // Shown through Rg.Plugins.Popup. Its Disappearing handler is attached above,
                    // before the push.
                    PopupNavigation.Instance.PushAsync(modalPage);
                }
            }

            return true;

        }
     
        #endregion

        /// <summary>
        /// Clears the exit guard whenever the page reappears, for example after a modal or popup
        /// closes.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Without this reset, a flag left set would make Done and the back button do nothing.
            BackButtonPressed = false;
        }
    }
}
