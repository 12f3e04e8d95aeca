/*
 * Manages a match's local files, SD card backups and server downloads in one tabbed page, and
 * restores matches from them. One UploadInterfaceModel, built from the current match, is the
 * binding context for every tab and reloads the local, SD card and remote lists. A server download
 * or an SD card restore unzips into a per-match folder. An existing match that loads and is signed
 * off is never overwritten. Button_Press_Delay throttles most handlers, and FixDoubleClick stops a
 * second modal of the same type being pushed on top of the first.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviRa.Model;
using TelviRa.Views;
using System;
using TelviRa.Model.Interface;
using System.Threading.Tasks;
using TelviRa.Model.Api;
using System.IO;
using Microsoft.AppCenter.Crashes;

namespace TelviRa.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadManager : TabbedPage, IDisposable
    {
        /// <summary>
        /// Time of the last accepted button press. It starts at DateTime.MinValue, so the first
        /// press always passes Button_Press_Delay.
        /// </summary>
        private DateTime button_delay;
        private const int BUTTON_WAIT = 1;
        /// <summary>
        /// Created during field initialisation, before the constructor body runs, from whatever
        /// match Variables.gm holds at that moment. Every handler below reads and reloads lists
        /// through this one instance.
        /// </summary>
        private UploadInterfaceModel upm = new UploadInterfaceModel(Variables.gm.current_match);

        public UploadManager()
        {
            InitializeComponent();

            // The binding context is set before any data is loaded, so bound controls pick up the
            // model's lists as they are filled.
            this.BindingContext = upm;
            upm.Get_Local_Match_Data();

            //If there is an SD Card, give option to restore
            if (upm.SDCard_Exists())
            {
                RestoreBack.IsVisible = true;
            }
            else
            {
                RestoreBack.IsVisible = false;
            }

            // SD card data is requested even when no card was found; only the Restore tab's
            // visibility depends on the check above.
            upm.Get_SDCard_Match_Data();
            LocalSDCard.ItemsSource = upm.sd_card;
        }

        /// <summary>
        /// Releases the shared model and then forces a garbage collection. cmdClose1 calls this
        /// just before popping the page.
        /// </summary>
        public void Dispose()
        {
            upm.Dispose();

            GC.Collect();
        }

        /// <summary>
        /// Returns true when no modal is open or the top modal is of a different runtime type. Only
        /// the type is compared, so a LogonV2 already on top makes a new LogonV2 return false and
        /// it is not pushed.
        /// </summary>
        private Boolean FixDoubleClick(Page modalPage)
        {
            int count = Navigation.ModalStack.Count;

            if (count == 0)
            {
                return true;
            }

            var page = Navigation.ModalStack[count - 1];

            if (page.GetType() != modalPage.GetType())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Accepts a press only once more than Variables.BUTTON_WAIT milliseconds have passed since
        /// the last accepted one. Rejected presses do not move the timestamp. With a 500 ms wait,
        /// presses at 0, 300 and 600 ms give accept, reject, accept.
        /// </summary>
        private Boolean Button_Press_Delay()
        {
            if (button_delay.AddMilliseconds(Variables.BUTTON_WAIT) < DateTime.Now)
            {
                button_delay = DateTime.Now;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shows the Logon page and once the logon is closed shows the download list if signed in
        /// </summary>
        private void Show_Logon()
        {
            //if we are already logged in don't offer to log in again.
            if (!Variables.signed_in)
            {
                // A fresh logon page is built on each call, even when FixDoubleClick then rejects
                // it.
                var LogonView = new LogonV2();

                //Try and prevent double clicks!
                if (FixDoubleClick(LogonView))
                {
                    // Runs when the logon modal closes and reads the sign-in flag only then, so
                    // the layouts follow the logon's outcome. A successful sign-in also fetches
                    // the remote list and rebinds it.
                    LogonView.Disappearing += (sender2, e2) =>
                    {
                        if (Variables.signed_in)
                        {
                            LayoutLogin.IsVisible = false;
                            LayoutDownload.IsVisible = true;

                            upm.Get_Remote_Match_Data();
                            
                            RemoteMatchFiles.ItemsSource = upm.remote_files;
                        }
                        else
                        {
                            LayoutLogin.IsVisible = true;
                            LayoutDownload.IsVisible = false;
                        }
                    };

                    // Not awaited, so Show_Logon returns at once and all follow-up happens in the
                    // Disappearing handler.
                    Navigation.PushModalAsync(LogonView);
                }
            }
        }

        /// <summary>
        /// Builds a modal form asking for an upload ID and a match number, and downloads and
        /// restores that match from the Ok handler. The first label's text stands as written.
        /// </summary>
        public Task<string> InputBox(INavigation navigation)
        {
            var lblTitle = new Label { Text = "Enter Player License Number" };
            lblTitle.HorizontalOptions = LayoutOptions.Center;
            lblTitle.FontAttributes = FontAttributes.Bold;
            var lblId = new Label { Text = "Enter Upload ID:" };
            var txtInput1 = new Entry { Text = "" };
            // The numeric keyboard only eases entry; TryParse below still decides whether the ID
            // is usable.
            txtInput1.Keyboard = Keyboard.Numeric;
            var lblLic = new Label { Text = "Enter Match Number:" };
            var txtInput2 = new Entry { Text = "" };
            var btnOk = new Button
            {
                Text = "Ok",
                WidthRequest = 100,
                BackgroundColor = Color.FromRgb(0.8, 0.8, 0.8)
            };
            // Both entries are read before the modal is popped, and the rest of the restore runs
            // after it has closed.
            btnOk.Clicked += async (object s, EventArgs e) =>
            {
                //  close modal
                var id_text = txtInput1.Text;
                var match_no = txtInput2.Text;
                await navigation.PopModalAsync();
                // If either field is empty or the ID is not an integer, the form closes and
                // nothing else happens.
                if (id_text != "" && match_no != "" && int.TryParse(id_text, out int id))
                {
                    var API = new APIDataReader();
                    // Get_Download returns a local zip path, and the restore goes on only if that
                    // file exists.
                    var zip_file = await API.Get_Download(id, match_no);

                    if (File.Exists(zip_file))
                    {
                        var save_path = Variables.gm.GetBasePath(match_no, true);

                        if (Directory.Exists(save_path))
                        {
                            // A match xml that is missing or does not load gives null, and the old
                            // folder is then deleted. A signed-off match leaves the folder
                            // untouched, deletes the downloaded zip and stops.
                            var data = GameManager.QuickLoad(Path.Combine(save_path, match_no + ".xml"));

                            if (data != null)
                            {
                                //check we aren't trying to overwrite a sign-off match
                                if (!data.match_signoff_complete)
                                {
                                    Directory.Delete(save_path, true);
                                }
                                else
                                {
                                    await DisplayAlert("Done", "You Cannot Overwrite a Signed off Match", "OK");
                                    File.Delete(zip_file);
                                    data = null;
                                    return;
                                }
                            }
                            else
                            {
                                Directory.Delete(save_path, true);
                            }

                            data = null;
                        }

                        // Recreates the folder just deleted, or creates it for a new match, so the
                        // unzip always has a target.
                        if (!Directory.Exists(save_path))
                        {
                            Directory.CreateDirectory(save_path);
                        }

                        if (File.Exists(zip_file))
                        {
                            // Server downloads are unzipped with an empty password, whereas SD
                            // card backups use Variables.zip_password.
                            await Variables.gm.UnzipFileAsync(zip_file, save_path, "");
                        }

                        // The downloaded zip is removed once it has been extracted.
                        File.Delete(zip_file);
                        await DisplayAlert("Done", "Restore complete", "OK");
                    }
                }
            };
            var btnCancel = new Button
            {
                Text = "Cancel",
                WidthRequest = 100,
                BackgroundColor = Color.FromRgb(0.8, 0.8, 0.8)
            };
            btnCancel.Clicked += async (object s, EventArgs e) =>
            {
                // close page
                await navigation.PopModalAsync();
            };
            //  create and show page
            var stackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            stackLayout.Children.Add(btnOk);
            stackLayout.Children.Add(btnCancel);
            // The 40-unit top padding pushes the form down from the top edge of the modal.
            var stack = new StackLayout { Padding = new Thickness(0, 40, 0, 0), VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };
            stack.Orientation = StackOrientation.Vertical;
            stack.Children.Add(lblTitle);
            stack.Children.Add(lblId);
            stack.Children.Add(txtInput1);
            stack.Children.Add(lblLic);
            stack.Children.Add(txtInput2);
            stack.Children.Add(stackLayout);
            var page = new ContentPage();
            page.Content = stack;
            // The page is shown without awaiting. Its results are handled entirely inside the Ok
            // handler, so the task returned is already complete.
            navigation.PushModalAsync(page);
            txtInput1.Focus();

            return Task.FromResult<string>(null);
        }

        /// <summary>
        /// Hides the three banners in landscape (width greater than height) and shows them
        /// otherwise. At 800×480 they are hidden; at 480×800 or a square size they are shown.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (width > height)
            {
                Banner1.IsVisible = false;
                Banner2.IsVisible = false;
                Banner3.IsVisible = false;
            }
            else
            {
                Banner1.IsVisible = true;
                Banner2.IsVisible = true;
                Banner3.IsVisible = true;
            }
        }

        /// <summary>
        /// Syncs the login and download layouts with the sign-in state each time the page appears,
        /// including when a modal on top of it closes.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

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

        #region Control Events

        /// <summary>
        /// The model is disposed before the modal is popped, so nothing on this page should touch
        /// upm after this handler has run.
        /// </summary>
        private void cmdClose1_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                Dispose();
                Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// Fetches the remote list again and rebinds it, bracketed by BeginRefresh and EndRefresh
        /// so the list shows a refresh indicator.
        /// </summary>
        private void cmdDownload_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                upm.Get_Remote_Match_Data();
                RemoteMatchFiles.BeginRefresh();
                RemoteMatchFiles.ItemsSource = upm.remote_files;
                RemoteMatchFiles.EndRefresh();
            }
        }

        private void cmdLogin_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                Show_Logon();
            }
        }


        //Download by id number
        private async Task cmdDownload1_Clicked_1Async(object sender, EventArgs e)
        {

            // InputBox hands back an already finished task, so this returns as soon as the form
            // has been pushed.
            await InputBox(Navigation);
           
        }

        /// <summary>
        /// Restores a server backup picked from the remote list after asking for confirmation. The
        /// chosen item arrives as the menu item's CommandParameter.
        /// </summary>
        private async void Item_Download_ClickedAsync(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                var menuItem = (MenuItem)sender;
                APIDownloadItemModel item = (APIDownloadItemModel)menuItem.CommandParameter;

                var answer = await DisplayAlert("Confirmation", "Are you sure you want to restore this file for match number " + item.match_no + "?", "Yes", "No");

                if (answer)
                {
                    var API = new APIDataReader();
                    // The download finishes before the close buttons are disabled, so the page can
                    // still be closed while it runs.
                    var zip_file = await API.Get_Download(item.id, item.match_no);

                    // All three close buttons stay disabled during the restore. The finally block
                    // re-enables them on every exit, including the early returns for a signed-off
                    // match or an unzip error.
                    cmdClose1.IsEnabled = false;
                    cmdClose2.IsEnabled = false;
                    cmdClose3.IsEnabled = false;
                    try
                    {
                        if (File.Exists(zip_file))
                        {
                            var save_path = Variables.gm.GetBasePath(item.match_no, true);

                            if (Directory.Exists(save_path))
                            {
                                // Uses the same rule as the ID form: a null load or an unsigned
                                // match clears the folder, and a signed-off match aborts and
                                // discards the zip.
                                var data = GameManager.QuickLoad(Path.Combine(save_path, item.match_no + ".xml"));

                                if (data != null)
                                {
                                    if (!data.match_signoff_complete)
                                    {
                                        Directory.Delete(save_path, true);
                                    }
                                    else
                                    {
                                        await DisplayAlert("Done", "You Cannot Overwrite a Signed off Match", "OK");
                                        File.Delete(zip_file);
                                        data = null;
                                        return;
                                    }
                                }
                                else
                                {
                                    Directory.Delete(save_path, true);
                                }

                                data = null;
                            }

                            if (!Directory.Exists(save_path))
                            {
                                Directory.CreateDirectory(save_path);
                            }

                            // An unzip failure is logged to App Center and shown to the user; the
                            // zip is then kept and "Restore complete" is not shown.
                            try
                            {
                                if (File.Exists(zip_file))
                                {
                                    await Variables.gm.UnzipFileAsync(zip_file, save_path, "");
                                }
                            }
                            catch (Exception ex)
                            {
                                Crashes.TrackError(ex);
                                await DisplayAlert("Error", ex.Message, "OK");
                                return;
                            }


                            File.Delete(zip_file);
                            // The local list is reloaded only after a successful unzip, so the
                            // restored match appears before the confirmation alert.
                            upm.Get_Local_Match_Data();
                            await DisplayAlert("Done", "Restore complete", "OK");
                        }
                    }
                    finally
                    {
                        cmdClose3.IsEnabled = true;
                        cmdClose2.IsEnabled = true;
                        cmdClose1.IsEnabled = true;
                    }
                }
            }
        }

        //SD Card
        private async void Item_Restore_ClickedAsync(object sender, EventArgs e)
        {
            // Restores an SD card backup into special folder / volley / MAIN_APP_VERSION / Dev or
            // Live / match number. A backup at a path containing "Dev" named backup_123.zip goes
            // to …/volley/<version>/Dev/123.
            if (Button_Press_Delay())
            {
                var menuItem = (MenuItem)sender;
                MatchModelFileInfo item = (MatchModelFileInfo)menuItem.CommandParameter;

                var answer = await DisplayAlert("Confirmation", "Are you sure you want to restore this file for match number " + item.file + "?", "Yes", "No");

                if (answer)
                {
                    if (File.Exists(item.path))
                    {
                        string save_path = Variables.Get_SpecialFolder();
                        save_path = Path.Combine(save_path, "volley");
                        // Only the version level is created here. The Dev or Live level and the
                        // match level are left to the unzip step.
                        save_path = Path.Combine(save_path, Variables.MAIN_APP_VERSION.ToString());

                        if (!Directory.Exists(save_path))
                        {
                            Directory.CreateDirectory(save_path);
                        }

                        // A case-sensitive substring test on the whole backup path, so "Dev"
                        // anywhere in it selects the Dev folder.
                        if (item.path.Contains("Dev"))
                        {
                            save_path = Path.Combine(save_path, "Dev");
                        }
                        else
                        {
                            save_path = Path.Combine(save_path, "Live");
                        }

                        try
                        {
                            //file match number
                            string match_no = Path.GetFileNameWithoutExtension(item.file).Replace("backup_", "");
                            // The backup's file name without its extension and its "backup_"
                            // prefix becomes the match number, so backup_456.zip gives 456.
                            save_path = Path.Combine(save_path, match_no);
                            // The signed-off check happens only when the match xml already exists
                            // and loads. Otherwise any leftover folder is removed and the backup
                            // unzipped fresh.
                            if (File.Exists(Path.Combine(save_path, match_no + ".xml")))
                            {
                                // A match xml that exists but does not load gives null and is
                                // treated like an unsigned match, so it is overwritten.
                                var data = GameManager.QuickLoad(Path.Combine(save_path, match_no + ".xml"));

                                //check we aren't trying to overwrite a sign-off match
                                if (data == null || !data.match_signoff_complete)
                                {
                                    data = null;

                                    //delete the current folder
                                    if (Directory.Exists(save_path))
                                    {
                                        Directory.Delete(save_path, true);
                                    }

                                    // SD card backups are encrypted zips and are opened with the
                                    // shared Variables.zip_password.
                                    await Variables.gm.UnzipFileAsync(item.path, save_path, Variables.zip_password);
                                }
                                else
                                {
                                    await DisplayAlert("Done", "You Cannot Overwrite a Signed off Match", "OK");
                                    return;
                                }
                            }
                            else
                            {
                                //delete the current folder
                                if (Directory.Exists(save_path))
                                {
                                    Directory.Delete(save_path, true);
                                }

                                await Variables.gm.UnzipFileAsync(item.path, save_path, Variables.zip_password);

                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure from the deletes or the unzip is reported to App Center
                            // and shown to the user, and the current match and list are left
                            // unchanged.
                            Crashes.TrackError(ex);
                            await DisplayAlert("Error", ex.Message, "OK");
                            return;
                        }

                        // The current match is cleared after a successful restore so that
                        // Variables.gm no longer holds the match as it was before the restore.
                        Variables.gm.current_match = null;
                        upm.Get_Local_Match_Data();
                        await DisplayAlert("Done", "Restore complete", "OK");
                    }
                }
            }
        }

        /// <summary>
        /// Opens the upload form for a local match. This handler has no press delay; only
        /// FixDoubleClick guards it, and matches flagged with errors are refused.
        /// </summary>
        private void Item_Upload_Clicked(object sender, EventArgs e)
        {
            var menuItem = (MenuItem)sender;
            MatchModelFileInfo item = (MatchModelFileInfo)menuItem.CommandParameter;

            if (!item.has_error)
            {
                var UploadView = new UploadForm(item.match_no);

                //Try and prevent double clicks!
                if (FixDoubleClick(UploadView))
                {
                    // The local list is reloaded when the upload form closes, so upload status
                    // changes show up.
                    UploadView.Disappearing += (sender2, e2) =>
                    {
                        upm.Get_Local_Match_Data();
                    };

                    Navigation.PushModalAsync(UploadView);
                }

            }
            else
            {
                DisplayAlert("Error", "You Cannot Upload Corrupt Match Data", "OK");
            }
        }

        /// <summary>
        /// Deletes a local match after confirmation. A match that is both started and complete but
        /// not yet uploaded is blocked before any prompt.
        /// </summary>
        private void Item_Delete_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                var menuItem = (MenuItem)sender;
                MatchModelFileInfo item = (MatchModelFileInfo)menuItem.CommandParameter;

                //can't delete a completed match until it's been uploaded
                if ((item.match_complete & item.match_started) && (!item.match_uploaded))
                {
                    DisplayAlert("Error", "You cannot delete this until you have uploaded the match", "OK");
                    return;
                }

                // The alert is not awaited. Its result is handled in a continuation, and the
                // handler returns at once.
                var answer = DisplayAlert("Alert!", "Are you sure you want to delete " + item.match_no + "?", "Yes", "No");
                // ContinueWith with no scheduler may run off the main thread, so the delete runs
                // there and the list reload is posted back with BeginInvokeOnMainThread.
                answer.ContinueWith((task) =>
                {
                    // The result is true only when "Yes" is chosen; "No" leaves the match and the
                    // list untouched.
                    if (task.Result == true)
                    {
                        upm.Delete(item.match_no);

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            upm.Get_Local_Match_Data();
                        });
                    }
                });
            }
        }
        #endregion
    }
}
