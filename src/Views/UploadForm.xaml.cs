/*
 * A page for one match number that shows either a login prompt or upload actions, depending on
 * whether the user is signed in. It checks the sign-in state when the page appears and again when
 * the login page it opens closes. The backup, match and debug buttons share one press throttle and
 * all call UploadFile with a different file type. UploadFile disables the buttons and shows busy
 * indicators, then runs the upload once on the main thread after a one-second timer. It restores
 * the UI in a finally block, so the buttons come back whether the upload succeeds, fails or
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviRa.Model;
using TelviRa;
using CustomRenderer;
using System.IO;
using TelviRa.Model.Api.v2;
using System.Diagnostics;
using Microsoft.AppCenter.Crashes;

namespace TelviRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadForm : ContentPage
    {
        /// <summary>
        /// View model built from the match number and used as the page's binding context; the
        /// upload code reads the match record through its mm member and toggles is_busy1 on it.
        /// </summary>
        private Model.Interface.UploadInterfaceModel upm;
        /// <summary>
        /// Time of the last accepted button press. It starts at DateTime.MinValue, so the first
        /// press always passes the throttle.
        /// </summary>
        private DateTime button_delay;
        private const int BUTTON_WAIT = 1;

        /// <summary>
        /// Returns true and records the time only when more than Variables.BUTTON_WAIT milliseconds
        /// have passed since the last accepted press. Rejected presses leave the timestamp alone,
        /// so the wait is measured from the last accepted press. For example, with a 500 ms wait
        /// and an accepted press at 0 ms, presses at 300 ms and 450 ms are ignored and a press at
        /// 600 ms is accepted.
        /// </summary>
        private bool Button_Press_Delay()
        {
            if (button_delay.AddMilliseconds(TelviRa.Variables.BUTTON_WAIT) < DateTime.Now)
            {
                button_delay = DateTime.Now;
                return true;
            }
            return false;
        }

        public UploadForm(string match_no)
        {
            InitializeComponent();

            upm = new Model.Interface.UploadInterfaceModel(match_no);
            BindingContext = upm;

        }

        /// <summary>
        /// The login page can change the sign-in state, so the two layouts are re-chosen each time
        /// this page becomes visible; exactly one of them is shown.
        /// </summary>
        protected override void OnAppearing()
        {
            
            base.OnAppearing();
            if (TelviRa.Variables.signed_in)
            {
                LayoutLogin.IsVisible = false;
                LayoutActions.IsVisible = true;
            }
            else
            {
                LayoutLogin.IsVisible = true;
                LayoutActions.IsVisible = false;
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // The banner is hidden only in landscape; a square size counts as portrait and keeps
            // it visible.
            if (width > height)
            {
                Banner1.IsVisible = false;
            }
            else
            {
                Banner1.IsVisible = true;
            }
        }
        
        private void cmdClose1_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                // Not awaited; the throttle above limits repeated pops from quick taps.
                Navigation.PopModalAsync();
            }
        }

        private void cmdLogin_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                Show_Logon();
            }
        }

        /// <summary>
        /// Returns false only when the top modal page has the same runtime type as modalPage, so a
        /// second login page is not pushed on top of one already showing.
        /// </summary>
        bool FixDoubleClick(Page modalPage)
        {
            if ((Navigation.ModalStack.Count == 0) || Navigation.ModalStack[Navigation.ModalStack.Count - 1].GetType() != modalPage.GetType())
            {
                return true;
            }

            return false;
        }
        private void Show_Logon()
        {
            if (!TelviRa.Variables.signed_in)
            {
                // The page is built before the check; if the check fails it is never pushed and is
                // simply dropped.
                var innerPage = new LogonV2();

                if (FixDoubleClick(innerPage))
                {
                // Updates this page's layouts as soon as the login page closes, because the login
                // page is modal and OnAppearing may not run again when it is dismissed.
                innerPage.Disappearing += (sender2, e2) =>
                {
                    if (TelviRa.Variables.signed_in)
                    {
                        LayoutLogin.IsVisible = false;
                        LayoutActions.IsVisible = true;
                    }
                    else
                    {
                        LayoutLogin.IsVisible = true;
                        LayoutActions.IsVisible = false;
                    }
                };

                Navigation.PushModalAsync(innerPage);
                }
            }
        }

        /// <summary>
        /// The method body contains no await, so its Task completes as soon as the timer is
        /// scheduled, long before the upload ends. Callers therefore return at once, and the
        /// finally block below, not the caller, re-enables the buttons.
        /// </summary>
        private async Task UploadFile(String match_no, String file_type)
        {
            cmdBackup.IsEnabled = false;
            cmdUpLoadMatch.IsEnabled = false;
            cmdSendDebug.IsEnabled = false;

            upm.is_busy1 = true;
            ActivityIndicator1.IsVisible = true;
            FctivityIndicator1.IsVisible = true;
            ActivityIndicator2.IsRunning = true;

            // The one-second delay lets the indicators render before the upload starts. The
            // callback returns false, so the timer fires only once.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        bool uploaded = await GameManager.UploadFile(match_no, file_type, TelviRa.Variables.email, TelviRa.Variables.password, TelviRa.Variables.Live_Test);
                        if (uploaded)
                        {
                            await DisplayAlert("OK", "Upload Complete", "OK");
                            // Only a "match" upload closes the page after success; "backup" and
                            // "Debug" leave it open so more uploads can follow.
                            if (file_type == "match")
                            {
                                await Navigation.PopModalAsync();
                            }
                        }
                        else
                        {
                            upm.is_busy1 = false;
                            await DisplayAlert("Fail", "Upload Failed", "OK");
                        }
                    }
                    catch (Exception ex)
                    {
                        // The signed-in email is attached to the App Center error report so the
                        // failure can be tied to a user.
                        var properties = new Dictionary<string, string>();
                        properties.Add("user", TelviRa.Variables.email);
                        Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, properties);
                        await DisplayAlert("Fail", ex.Message, "OK");
                    }
                    finally
                    {
                        // This runs after any alert above has been dismissed, so the buttons stay
                        // disabled while the alert is showing.
                        upm.is_busy1 = false;
                        ActivityIndicator1.IsVisible = false;
                        FctivityIndicator1.IsVisible = false;
                        ActivityIndicator2.IsRunning = false;
                        cmdBackup.IsEnabled = true;
                        cmdUpLoadMatch.IsEnabled = true;
                        cmdSendDebug.IsEnabled = true;
                    }
                });
                return false;
            });
        }
        /// <summary>
        /// Zips the match folder and uploads the zip itself, through either the v2 API or the SOAP
        /// client. The match is marked as uploaded before sending, and that mark is undone and
        /// saved again on any failure.
        /// </summary>
        private async Task OldUploadFile(String match_no, String file_type)
        {
            try
            {
                cmdBackup.IsEnabled = false;
                cmdUpLoadMatch.IsEnabled = false;
                cmdSendDebug.IsEnabled = false;

                // The file type check ignores case, but Live_Test must equal "Live" exactly. A
                // start time still in the future makes Compare return a negative value and asks
                // for confirmation; answering No re-enables the buttons and returns before any
                // zipping.
                if (file_type.ToUpper() == "MATCH" && TelviRa.Variables.Live_Test == "Live")
                {
                    int diff = DateTime.Compare(DateTime.Now, upm.mm.match_information.Match_Date_Time);
                    if (diff < 0)
                    {
                        var result = await DisplayAlert("Warning", "You are about to upload a match before Start Date, Are you sure?", "Yes", "No");
                        if (!result)
                        {
                            cmdBackup.IsEnabled = true;
                            cmdUpLoadMatch.IsEnabled = true;
                            cmdSendDebug.IsEnabled = true;
                            return;
                        }
                    }
                }
                String zipdirectory = TelviRa.Variables.gm.GetBasePath("", true);
                String directorypath = TelviRa.Variables.gm.GetBasePath(match_no,true);

                upm.is_busy1 = true;

                // Slashes in the match number become dashes so they do not act as path separators;
                // for example, match "12/3" gives "upload_12-3.zip".
                String zippath = Path.Combine(zipdirectory, "upload_" + match_no.Replace("/", "-") + ".zip");
                try
                {
                    // A zip error is shown to the user and the zip it leaves (or an older one of the
                    // same name) is removed, so the File.Exists check below stops the upload.
                    GameManager.Zip(zippath, directorypath, false, false);

                }
                catch(Exception ex)
                {
                    await DisplayAlert("OK", ex.Message, "OK");
                    File.Delete(zippath);
                }

                if (System.IO.File.Exists(zippath))
                {
                    // This check is case-sensitive, unlike the date check above, so only the exact
                    // type "match" sets and saves the uploaded flag.
                    if (file_type == "match")
                    {
                        upm.mm.match_uploaded = true;
                        upm.mm.Save("", true);
                    }

                    if (TelviRa.Variables.use_new_download_interface)
                    {
                        APIMatchData api = new APIMatchData(TelviRa.Variables.api_v2_url, TelviRa.Variables.email, TelviRa.Variables.password);
                        var result = await api.UploadMatch(zippath, file_type, match_no, TelviRa.Variables.Live_Test);
                        // Success requires a non-null result whose result field is exactly
                        // "Success"; anything else rolls back the uploaded flag.
                        if (result != null && result.result == "Success")
                        {
                            upm.is_busy1 = false;
                            await DisplayAlert("OK", "Upload Complete", "OK");
                        }
                        else
                        {
                            upm.is_busy1 = false;
                            upm.mm.match_uploaded = false;
                            upm.mm.Save("", true);
                            await DisplayAlert("Fail", "Upload Failed", "OK");
                        }

                    }
                    else
                    {
                        TelviRa.Helper.VolleyDataSoapCall client = new TelviRa.Helper.VolleyDataSoapCall();
                        upm.is_busy1 = true;
                        // This path sends the model's match number, not the match_no argument, and
                        // treats only the string "OK" as success.
                        var result = await client.UploadFile("context=upload", zippath, file_type, upm.mm.match_information.Match_Number, TelviRa.Variables.email, TelviRa.Variables.password);
                        if (result == "OK")
                        {
                            await DisplayAlert("OK", "Upload Complete", "OK");
                            upm.is_busy1 = false;
                        }
                        else
                        {
                            upm.is_busy1 = false;
                            upm.mm.match_uploaded = false;
                            upm.mm.Save("", true);
                            await DisplayAlert("Fail", "Upload Failed", "OK");
                        }
                    }
                }
                else
                {
                    Console.WriteLine("Failed");
                    upm.is_busy1 = false;
                    await DisplayAlert("Fail", "Upload Failed", "OK");
                }

                cmdBackup.IsEnabled = true;
                cmdUpLoadMatch.IsEnabled = true;
                cmdSendDebug.IsEnabled = true;
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown after the flag was set, resets
                // match_uploaded, saves it, and re-enables the buttons before the error is
                // reported.
                upm.is_busy1 = false;
                upm.mm.match_uploaded = false;
                upm.mm.Save("", true);
                await DisplayAlert("Fail", ex.Message, "OK");
                cmdBackup.IsEnabled = true;
                cmdUpLoadMatch.IsEnabled = true;
                cmdSendDebug.IsEnabled = true;
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }

        private async void cmdBackup_ClickedAsync(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                // The match number comes from the loaded match record, not from the constructor
                // argument.
                await UploadFile(upm.mm.match_information.Match_Number, "backup");
            }

        }
        private async void cmdUpLoadMatch_ClickedAsync(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                await UploadFile(upm.mm.match_information.Match_Number, "match");
            }
        }

        private async void cmdSendDebug_ClickedAsync(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                // "Debug" is capitalised, so it never matches the "match" check in UploadFile and
                // the page stays open after it succeeds.
                await UploadFile(upm.mm.match_information.Match_Number, "Debug");
            }
        }
    }
}
