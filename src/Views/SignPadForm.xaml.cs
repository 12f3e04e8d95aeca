/*
 * Shows a modal page where a home or away coach or captain signs for the current match. The
 * constructor picks one of four signature fields on Variables.gm.current_match from the
 * sig_location passed in. If that field names an existing file under the match's base path, the
 * page shows the stored image with a re-sign button instead of the drawing pad. cmdResign switches
 * back to the pad, while cmdOK writes a drawn signature as a PNG stream to a fixed per-role file,
 * records its name and validated flag on the match, and closes the page. All three handlers go
 * through Button_Press_Delay, which shares one timestamp, so rapid taps across any of the buttons
 * are dropped.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SignaturePad.Forms;
using TelviRa.Model.Enums;
using TelviRa.Helper;

namespace TelviRa.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignPadForm : ContentPage {
        /// <summary>
        /// Set once in the constructor; selects which of the four signature fields the constructor
        /// reads and cmdOK writes. A value outside the four handled roles leaves the pad empty and
        /// makes OK save nothing.
        /// </summary>
        private enums.start_sign_off sig_location;
        /// <summary>
        /// Time of the last accepted press, shared by every button; it starts at DateTime's default
        /// minimum, so the first press is accepted.
        /// </summary>
        private DateTime button_delay;
        const int BUTTON_WAIT = 1;

        /// <summary>
        /// Returns true and restarts the wait only when more than Variables.BUTTON_WAIT
        /// milliseconds have passed since the last accepted press; rejected presses do not move the
        /// timestamp. With a wait of 500 ms, a press at 10.0 s is accepted, one at 10.3 s is
        /// refused, and one at 10.6 s is accepted.
        /// </summary>
        private bool Button_Press_Delay() {
            if (button_delay.AddMilliseconds(Variables.BUTTON_WAIT) < DateTime.Now) {
                button_delay = DateTime.Now;
                return true;
            } else {
                return false;
            }
        }
        public SignPadForm(enums.start_sign_off sig_location) {
            InitializeComponent();
            this.sig_location = sig_location;
            // Stored signature fields hold only a bare file name, so it is joined to this match
            // folder here and again in cmdOK.
            string basepath = Variables.gm.GetBasePath(Variables.gm.current_match.match_information.File_Match_Number);
            string filename = "";
            // The default view is the empty drawing pad. Each branch below swaps to the stored
            // image only when the role's field is set and the file exists, so a name pointing to a
            // missing file still shows the pad.
            imgsig.IsVisible = false;
            signature.IsVisible = true;
            cmdResign.IsVisible = false;
            if (this.sig_location == enums.start_sign_off.match_home_coach) {
                if (!string.IsNullOrEmpty(Variables.gm.current_match.home_team_coach_sig)) {
                    filename = Path.Combine(basepath, Variables.gm.current_match.home_team_coach_sig);
                    if (File.Exists(filename)) {
                        // The extension is compared case-insensitively. Files with
                        // Variables.ENC_IMG_EXTENSION go through Tools.ReadImage, and any other
                        // extension is loaded straight from the file.
                        if (Path.GetExtension(filename).ToLower() == "." + Variables.ENC_IMG_EXTENSION) {
                            imgsig.Source = Tools.ReadImage(filename);
                        } else {
                            imgsig.Source = ImageSource.FromFile(filename);
                        }
                        imgsig.IsVisible = true;
                        cmdResign.IsVisible = true;
                        signature.IsVisible = false;
                    }
                }
            } else if (this.sig_location == enums.start_sign_off.match_home_captain) {
                if (!string.IsNullOrEmpty(Variables.gm.current_match.home_team_captain_sig)) {
                    filename = Path.Combine(basepath, Variables.gm.current_match.home_team_captain_sig);
                    if (File.Exists(filename)) {
                        if (Path.GetExtension(filename).ToLower() == "." + Variables.ENC_IMG_EXTENSION) {
                            imgsig.Source = Tools.ReadImage(filename);
                        } else {
                            imgsig.Source = ImageSource.FromFile(filename);
                        }
                        imgsig.IsVisible = true;
                        cmdResign.IsVisible = true;
                        signature.IsVisible = false;
                    }
                }
            } else if (this.sig_location == enums.start_sign_off.match_away_coach) {
                if (!string.IsNullOrEmpty(Variables.gm.current_match.away_team_coach_sig)) {
                    filename = Path.Combine(basepath, Variables.gm.current_match.away_team_coach_sig);
                    if (File.Exists(filename)) {
                        if (Path.GetExtension(filename).ToLower() == "." + Variables.ENC_IMG_EXTENSION) {
                            imgsig.Source = Tools.ReadImage(filename);
                        } else {
                            imgsig.Source = ImageSource.FromFile(filename);
                        }
                        imgsig.IsVisible = true;
                        cmdResign.IsVisible = true;
                        signature.IsVisible = false;
                    }
                }
            } else if (this.sig_location == enums.start_sign_off.match_away_captain) {
                if (!string.IsNullOrEmpty(Variables.gm.current_match.away_team_captain_sig)) {
                    filename = Path.Combine(basepath, Variables.gm.current_match.away_team_captain_sig);
                    if (File.Exists(filename)) {
                        if (Path.GetExtension(filename).ToLower() == "." + Variables.ENC_IMG_EXTENSION) {
                            imgsig.Source = Tools.ReadImage(filename);
                        } else {
                            imgsig.Source = ImageSource.FromFile(filename);
                        }
                        imgsig.IsVisible = true;
                        cmdResign.IsVisible = true;
                        signature.IsVisible = false;
                    }
                }
            }
        }


        /// <summary>
        /// Closes without touching the match data; the pop is started but not awaited.
        /// </summary>
        private void cmdCancel_Clicked(object sender, EventArgs e) {
            if (Button_Press_Delay()) {
                Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// Saving happens only while the pad is shown. If the stored image is still displayed
        /// because nobody chose to re-sign, the match fields stay as they were and the page just
        /// closes.
        /// </summary>
        private async void cmdOK_ClickedAsync(object sender, EventArgs e) {
            if (Button_Press_Delay()) {
                string basepath = Variables.gm.GetBasePath(Variables.gm.current_match.match_information.File_Match_Number);
                string filename = "";
                if (signature.IsVisible) {
                    // The PNG stream is requested before checking whether anything was drawn, and
                    // the using block disposes it after whichever branch runs.
                    using (Stream fileStream = await signature.GetImageStreamAsync(SignatureImageFormat.Png)) {

                        if (sig_location == enums.start_sign_off.match_home_coach) {
                            // A pad with no points counts as no signature. The else branch blanks
                            // the name and marks it unvalidated, and no file is written or
                            // removed.
                            if (signature.Points.Count() > 0) {
                                // The file name is fixed per role, so each new signature for the
                                // same role goes to the same path in the match folder. Only the
                                // bare name is kept on the match, for the constructor to rejoin
                                // with the base path.
                                filename = Path.Combine(basepath, "home_team_coach_sig." + Variables.ENC_IMG_EXTENSION);
                                Tools.SaveStreamToFile(filename, fileStream);
                                Variables.gm.current_match.home_team_coach_sig = "home_team_coach_sig." + Variables.ENC_IMG_EXTENSION;
                                Variables.gm.current_match.home_team_coach_sig_validated = true;
                            } else {
                                Variables.gm.current_match.home_team_coach_sig = "";
                                Variables.gm.current_match.home_team_coach_sig_validated = false;
                            }
                        } else if (sig_location == enums.start_sign_off.match_home_captain) {
                            if (signature.Points.Count() > 0) {
                                filename = Path.Combine(basepath, "home_team_captain_sig." + Variables.ENC_IMG_EXTENSION);
                                Tools.SaveStreamToFile(filename, fileStream);
                                Variables.gm.current_match.home_team_captain_sig = "home_team_captain_sig." + Variables.ENC_IMG_EXTENSION;
                                Variables.gm.current_match.home_team_captain_sig_validated = true;
                            } else {
                                Variables.gm.current_match.home_team_captain_sig = "";
                                Variables.gm.current_match.home_team_captain_sig_validated = false;
                            }
                        } else if (sig_location == enums.start_sign_off.match_away_coach) {
                            if (signature.Points.Count() > 0) {
                                filename = Path.Combine(basepath, "away_team_coach_sig." + Variables.ENC_IMG_EXTENSION);
                                Tools.SaveStreamToFile(filename, fileStream);
                                Variables.gm.current_match.away_team_coach_sig = "away_team_coach_sig." + Variables.ENC_IMG_EXTENSION;
                                Variables.gm.current_match.away_team_coach_sig_validated = true;
                            } else {
                                Variables.gm.current_match.away_team_coach_sig = "";
                                Variables.gm.current_match.away_team_coach_sig_validated = false;
                            }
                        } else if (sig_location == enums.start_sign_off.match_away_captain) {
                            if (signature.Points.Count() > 0) {
                                filename = Path.Combine(basepath, "away_team_captain_sig." + Variables.ENC_IMG_EXTENSION);
                                Tools.SaveStreamToFile(filename, fileStream);
                                Variables.gm.current_match.away_team_captain_sig = "away_team_captain_sig." + Variables.ENC_IMG_EXTENSION;
                                Variables.gm.current_match.away_team_captain_sig_validated = true;
                            } else {
                                Variables.gm.current_match.away_team_captain_sig = "";
                                Variables.gm.current_match.away_team_captain_sig_validated = false;
                            }
                        }
                        // Releases the pad's background image and requests a full collection while
                        // the stream is still open.
                        signature.BackgroundImage = null;
                        GC.Collect(GC.MaxGeneration);
                    }
                }
                // Cleared on every OK path, including when nothing was saved, before the modal
                // page is awaited off the stack.
                imgsig.Source = null;
                await Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// Only switches the view back to the drawing pad. The stored signature and its field stay
        /// unchanged until OK saves a new drawing or clears them.
        /// </summary>
        private void cmdResign_Clicked(object sender, EventArgs e) {
            if (Button_Press_Delay()) {
                signature.IsVisible = true;
                imgsig.IsVisible = false;
                cmdResign.IsVisible = false;
            }
        }
    }

}
