/*
 * A three-tab modal page for choosing the match to work on: it can load a saved local match,
 * download a remote match picked through club, series and match pickers, or build a custom match
 * from typed fields. The constructor wires the tab buttons, subscribes to the shared
 * MatchLoadInterfaceModelv2, asks it for remote data (only when signed in) and the local match
 * list, and then binds it as the page context. Error and overwrite events from that model come
 * back as alerts, and a confirmed overwrite runs the remote load again with overwrite set. Loading
 * and creating go through Variables.gm, so the chosen match becomes the app-wide current match.
 * Closing disposes the model before the page is popped.
 */
using System;
using TelviRa.Model;

using TelviRa.Helper;
using TelviRa.Exceptions;
using TelviRa.Model.Enums;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviRa.Model.Interface;

namespace TelviRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DownloadManager3 : TabbedPage, IDisposable
    {
        /// <summary>
        /// Follows the selected tab, so button debounce applies to whichever tab is showing; the
        /// download's busy indicator stays on tab1, where the download was picked.
        /// </summary>
        private TitleMenuOKCancelContentPage Current;
        /// <summary>
        /// The first three children in XAML order; the constructor casts them, so a page with fewer
        /// children or another page type there throws.
        /// </summary>
        private TitleMenuOKCancelContentPage tab1;
        private TitleMenuOKCancelContentPage tab2;
        private TitleMenuOKCancelContentPage tab3;
        /// <summary>
        /// Built with Variables.gm, so its loads and saves act on the same game manager as the rest
        /// of the app.
        /// </summary>
        MatchLoadInterfaceModelv2 mlim = new MatchLoadInterfaceModelv2(Variables.gm);

        public DownloadManager3()
        {
            this.InitializeComponent();

            TitleMenuOKCancelContentPage tab = null;

            foreach (Page p in this.Children)
            {
                if (p is TitleMenuOKCancelContentPage)
                {
                    tab = (TitleMenuOKCancelContentPage)p;

                    tab.Done_Command = new Command(OK_Command_Click);
                    tab.Cancel_Command = new Command(CANCEL_Command_Click);

                    // This replaces the assignment two lines up, so Done runs the cancel handler;
                    // the OK and cancel handlers behave the same, disposing the model and popping
                    // the page.
                    tab.Done_Command = new Command(CANCEL_Command_Click);

                    // Every tab shows only Done at first; tab3 then overrides this with its own
                    // buttons.
                    tab.Done_Enabled = true;
                    tab.Done_Visible = true;
                    tab.TitleImg = "fullbanner.png";
                    tab.OK_Visible = false;
                    tab.Cancel_Visible = false;
                }
            }

            tab1 = (TitleMenuOKCancelContentPage)this.Children[0];
            tab2 = (TitleMenuOKCancelContentPage)this.Children[1];
            tab3 = (TitleMenuOKCancelContentPage)this.Children[2];
            tab3.Reset_Command = new Command(RESET_Command_Click);
            tab3.Create_Command = new Command(CREATE_Command_Click);
            // Tab3 starts with Create, Reset and Cancel; Create_Match swaps Create for Done after
            // a save, and Reset swaps them back.
            tab3.Done_Visible = false;
            tab3.Create_Visible = true;
            tab3.Reset_Visible = true;
            tab3.Cancel_Visible = true;


            // Must be set before any tap, because every button handler debounces through Current.
            Current = (TitleMenuOKCancelContentPage)CurrentPage;

            // Subscribed before the list requests below, so events they raise have a handler.
            mlim.error_event += Error_Event;
            mlim.overwrite_file_event += Overwrite_File_Event;

            // When signed out, the remote data is fetched later, from the logon page's
            // Disappearing handler in Show_Logon.
            if (Variables.signed_in)
            {
                mlim.Action_Get_Remote_Match_Data();
            }
            mlim.Action_Get_Local_Match_List(false);


            this.BindingContext = mlim;
        }

        private void Error_Event(object sender, string message)
        {
            DisplayAlert("Error", message, "OK");
        }

        private void Overwrite_File_Event(object sender, string match_name)
        {
            Device.BeginInvokeOnMainThread(async () => {
                    // Only "Ok" reloads the remote match with overwrite true; "Cancel" leaves the
                    // local file as it is.
                    if (await DisplayAlert("Confirmation", "Are you sure you want to overwrite?", "Ok", "Cancel"))
                    {
                        mlim.Action_Load_Remote_Match(match_name, true);
                    }
                }
            );
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Re-checked on every appearance, so a sign-in made on another page switches the login
            // layout to the download layout.
            if (Variables.signed_in)
            {
                LayoutLogin.IsVisible = false;
                LayoutDownload.IsVisible = true;
            }
            else
            {
                LayoutLogin.IsVisible = true;
                LayoutDownload.IsVisible = false;
            }
        }

        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();
            Current = (TitleMenuOKCancelContentPage)CurrentPage;
        }

        public void Dispose()
        {
            // The model is released first, then a garbage collection is forced.
            mlim.Dispose();
            GC.Collect();
        }


        //tab1
        private void cmdLoadLocalFile_Click(object sender, EventArgs e)
        {
            if (Current.Button_Press_Delay())
            {
                mlim.Action_Load_Local_Match(cboLocalMatchList.SelectedItem);
            }
        }

        private void cboLocalMatchList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboLocalMatchList.SelectedItem != null)
            {
                MatchModelFileInfo mfi = (MatchModelFileInfo)cboLocalMatchList.SelectedItem;
                // Loads by match number; on failure an alert is shown and the current match is
                // left to the model.
                bool loaded = mlim.Action_Load_Local_Match(mfi.match_no);

                if (loaded == false)
                {
                    DisplayAlert("Error", "Error loading Match Data", "OK");
                }
                else
                {
                    // Takes the API version and classic flag from the loaded match, falling back
                    // to "v1" and classic when either is null.
                    GameManager.SetAppVersionMode();                   
                    Tools.WiteTeamsToLog(enums.Home_Away.Home);
                }
            }
        }

        private void cboClubList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A cleared selection (its list replaced) clears the lists below it.
            Model.Api.v2.Model.Match.club_list_item cli = (Model.Api.v2.Model.Match.club_list_item)cboClubList.SelectedItem;
            // A cleared club selection gives null here, which clears the series list and, through
            // it, the match list.
            mlim.remote_series_list = cli?.series;
        }

        private void cboSeriesList_SelectedIndexChanged(object sender, EventArgs e)
        {
            Model.Api.v2.Model.Match.series_list_item sli = (Model.Api.v2.Model.Match.series_list_item)cboSeriesList.SelectedItem;
            mlim.remote_match_list = sli?.matches;
        }

        private async void cboMatchList_SelectedIndexChangedAsync(object sender, EventArgs e)
        {
            if (cboMatchList.SelectedItem != null)
            {
                Model.Api.v2.Model.Match.club_matches cmm = (Model.Api.v2.Model.Match.club_matches)cboMatchList.SelectedItem;
                try
                {
                    // The busy indicator is shown and Done disabled for the download; the finally
                    // block undoes both whatever the outcome.
                    tab1.Activity_Visible = true;
                    mlim.is_busy = true;

                    tab1.Done_Enabled = false;

                    // The downloaded match replaces the current one even when it is null;
                    // SetAppVersionMode then falls back to v1 and classic mode.
                    Variables.gm.current_match = await GameManager.Get_Remote_Match(cmm);
                    GameManager.SetAppVersionMode();
                    if (Variables.gm.current_match != null)
                    {
                        // Only a non-null download is saved; a null one shows "Download Failed".
                        mlim.Save();
                    }
                    else
                    {
                        await DisplayAlert("Error", "Download Failed", "OK");
                    }
                }
                catch (NoMatchDataException nmde)
                {
                    // NoMatchDataException is caught before the general handler; both show the
                    // exception message.
                    await DisplayAlert("Error", nmde.Message, "OK");
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Error", ex.Message, "OK");
                }
                finally
                {
                    mlim.is_busy = false;
                    tab1.Done_Enabled = true;                    
                    tab1.Activity_Visible = false;
                }
            }
        }

        //tab3
        private void OK_Command_Click()
        {
            if (Current.Button_Press_Delay())
            {
                Dispose();
                // The pop is not awaited; the model is already disposed when it starts.
                Navigation.PopModalAsync();
            }
        }

        private void CANCEL_Command_Click()
        {
            if (Current.Button_Press_Delay())
            {
                Dispose();
                Navigation.PopModalAsync();
            }
        }

        private void DONE_Command_Click()
        {
            if (Current.Button_Press_Delay())
            {
                Device.BeginInvokeOnMainThread(async () => {
                    await Navigation.PopModalAsync();
                });
            }
        }

        private void RESET_Command_Click()
        {
            if (Current.Button_Press_Delay())
            {
                Device.BeginInvokeOnMainThread(async () => {
                    if (await DisplayAlert("Confirmation", "Are you sure you want to reset?", "Yes", "No"))
                    {
                        // Only a "Yes" resets the form and puts Create back in place of Done.
                        mlim.Reset();
                        tab3.Create_Visible = true;
                        tab3.Done_Visible = false;
                    }
                });
            }
        }

        private void cmdConfirm_Click(object sender, EventArgs e)
        {
            if (Current.Button_Press_Delay())
            {
                DisplayAlert("Event", "Event_Update_Interface", "OK");
            }
        }

        private void cmdLogin_Clicked(object sender, EventArgs e)
        {
            if (Current.Button_Press_Delay())
            {
                Show_Logon();
            }
        }

        private void CREATE_Command_Click()
        {
            // Debounces on tab3 itself rather than Current, since the Create button is on tab3.
            if (tab3.Button_Press_Delay())
            {
                // With no format picked an empty string goes to Validate.
                String match_format_text = "";
                if (txt3SetMatch.SelectedItem != null)
                {
                    match_format_text = txt3SetMatch.SelectedItem.ToString();
                }
                else
                {
                    match_format_text = "";
                }

                if (mlim.Validate(txtMatchNumber.Text,
                        txtSeries.Text,
                        DateTime.Parse(txtMatchDate.Date.ToString()),
                        txtSportsHall.Text,
                        txtHomeTeam.Text,
                        txtHomeTeamPlayers.Text,
                        txtHomeTeamOfficials.Text,
                        txtAwayTeam.Text,
                        txtAwayTeamPlayers.Text,
                        txtAwayTeamOfficals.Text,
                        txtOfficals.Text,
                        match_format_text
                        ))
                {
                    // An existing match number asks first; Create_Match then runs in the dialog
                    // continuation on the main thread, and only after "Yes".
                    if (mlim.Check_Match_Exists(txtMatchNumber.Text))
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (await DisplayAlert("Confirmation", "Are you sure you want to overwrite?", "Yes", "No"))
                            {
                                Create_Match();
                            }
                        });
                    }
                    else
                    {
                        Create_Match();
                    }
                }
            }
        }

        private void Create_Match()
        {

            enums.match_format mf = enums.match_format.normal;
            // Picker text maps to a format; any other text keeps normal.
            if (txt3SetMatch.SelectedItem.ToString() == "Normal")
            {
                mf = enums.match_format.normal;
            }
            else if (txt3SetMatch.SelectedItem.ToString() == "Reserve Match")
            {
                mf = enums.match_format.reserves;
            }
            else if (txt3SetMatch.SelectedItem.ToString() == "Mini Competitions")
            {
                mf = enums.match_format.mini;
            }
            else if (txt3SetMatch.SelectedItem.ToString() == "Golden Match")
            {
                mf = enums.match_format.golden;
            }

            // Build_Customn_Match replaces the current match with a fresh MatchModel. The event
            // code is always empty, and the two team official counts use Int32.Parse, which throws
            // on text that is not a number, unlike the other counts, which go through Tools.ToInt.
            Variables.gm.Build_Customn_Match(
                    txtMatchNumber.Text,
                    txtSeries.Text,
                    DateTime.Parse(txtMatchDate.Date.ToString()),
                    txtSportsHall.Text,
                    "",
                    txtHomeTeam.Text,
                    Tools.ToInt(txtHomeTeamPlayers.Text),
                    Int32.Parse(txtHomeTeamOfficials.Text),
                    txtAwayTeam.Text,
                    Tools.ToInt(txtAwayTeamPlayers.Text),
                    Int32.Parse(txtAwayTeamOfficals.Text),
                    Tools.ToInt(txtOfficals.Text),
                    mf
            );

            // The new match is saved first, then bindings on "match_info" are told to refresh.
            mlim.Save();
            this.OnPropertyChanged("match_info");

            // After a create, Done replaces Create until Reset is used.
            tab3.Create_Visible = false;
            tab3.Done_Visible = true;
        }

        private void Show_Logon()
        {
            // Does nothing when already signed in; when signed out without a network connection it
            // only shows an alert.
            if (Variables.signed_in == false)
            {
                if (Tools.NetworkAvailable())
                {
                    var page = new LogonV2();
                    // FixDoubleClick decides whether the logon page may open, so a repeated tap
                    // does not push a second one.
                    if (Current.FixDoubleClick(page))
                    {
                        page.Disappearing += (sender2, e2) =>
                        {
                            // On leaving the logon page the layouts follow the sign-in result, and
                            // remote data is fetched only after a successful sign-in.
                            if (Variables.signed_in)
                            {
                                LayoutLogin.IsVisible = false;
                                LayoutDownload.IsVisible = true;
                                mlim.Action_Get_Remote_Match_Data();
                            }
                            else
                            {
                                LayoutLogin.IsVisible = true;
                                LayoutDownload.IsVisible = false;
                            }
                        };
                        Navigation.PushModalAsync(page);
                    }
                }
                else
                {
                    DisplayAlert("Network Error", "There is no network connecion", "OK");
                }
            }
        }
    }
}
