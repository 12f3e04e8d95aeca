/*
 * Shows a logon form, prefilled from stored settings, and checks the entered credentials by
 * requesting match data from the v2 API. The OK handler saves the email and shows an activity
 * state that disables OK. When the network is available it calls the API, and on a "Success"
 * result it records sign-in state in Variables and closes the modal page. Cancel clears signed_in
 * and closes the page, and the request-account button opens another modal page. Every failure path
 * shows a localized alert and leaves the page open.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CustomRenderer;
using TelviRa.Helper;
using TelviRa.Model.Interface;
using TelviRa.Model.Api.v2.Model.Match;
using TelviRa.Model.Api.v2;
using PCLStorage;
using System.Threading.Tasks;
using TelviRa.ResX;

namespace TelviRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogonV2 : TitleMenuOKCancelContentPage
    {
        /// <summary>
        /// Model the XAML bindings resolve against, assigned as BindingContext in the constructor.
        /// </summary>
        private AuthInterfaceModel auth = new AuthInterfaceModel();

        public LogonV2()
        {
            InitializeComponent();
            this.TitleImg = "login_banner.png";
            // OK uses an async command so the handler can await the API call and alerts; Cancel
            // runs synchronously.
            OK_Command = new AsyncDelegateCommand(OK_Command_Click_Async);
            Cancel_Command = new Command(() => Cancel_Command_Click());
            BindingContext = auth;
            // Both settings default to "", so a missing or empty stored value leaves the matching
            // text box as the XAML set it.
            string strEmail = Plugin.Settings.CrossSettings.Current.GetValueOrDefault("email", "", null);
            string strPassword = Plugin.Settings.CrossSettings.Current.GetValueOrDefault("password", "", null);
            if (!String.IsNullOrEmpty(strEmail))
            {
                txtEmail.Text = strEmail;
            }
            if (!String.IsNullOrEmpty(strPassword))
            {
                txtPassword.Text = strPassword;
            }
        }

        private void Cancel_Command_Click()
        {
            if (Button_Press_Delay())
            {
                Variables.signed_in = false;
                Navigation.PopModalAsync();
            }
        }

        private void cmdRequestAccount_Clicked(object sender, EventArgs e)
        {
            var page = new RequestAccount();
            // The page is built first because FixDoubleClick takes it; && short-circuits, so
            // FixDoubleClick runs only when Button_Press_Delay returns true, and the push needs
            // both to pass.
            if (Button_Press_Delay() && FixDoubleClick(page))
            {
                Navigation.PushModalAsync(page);
            }
        }

        private void ShowActivity()
        {
            Activity_Visible = true;
            OK_Enabled = false;
        }

        private void HideActivity()
        {
            Activity_Visible = false;
            OK_Enabled = true;
        }

        private async Task OK_Command_Click_Async()
        {
            if (Button_Press_Delay())
            {
                ShowActivity();
                // The email is stored before the network check, so it is kept even when the login
                // fails or no network is available.
                Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("email", txtEmail.Text);
                APIMatchData api = null;
                response resultData = null;
                TranslateExtension tran = new TranslateExtension();
                if (Tools.NetworkAvailable())
                {
                    try
                    {
                        api = new APIMatchData(Variables.api_v2_url, txtEmail.Text, txtPassword.Text);
                        resultData = await api.GetMatchData(Variables.Live_Test);
                        // A null response gets the same failure alert as a result other than
                        // "Success".
                        if (resultData != null)
                        {
                            // The string comparison is exact and case-sensitive.
                            if (resultData.result == "Success")
                            {
                                Variables.signed_in = true;
                                Variables.email = txtEmail.Text;
                                Variables.password = txtPassword.Text;
                                await DisplayAlert(tran.ProvideValue("MSG_OK"), tran.ProvideValue("MSG_LOGIN_OK"), tran.ProvideValue("MSG_OK"));
                                // The modal pop is queued on the main thread only after the user
                                // dismisses the success alert.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await Navigation.PopModalAsync();
                                });
                            }
                            else
                            {
                                Variables.signed_in = false;
                                await DisplayAlert(tran.ProvideValue("MSG_FAILED"), tran.ProvideValue("MSG_LOGIN_FAILED"), tran.ProvideValue("MSG_OK"));
                            }
                        }
                        else
                        {
                            Variables.signed_in = false;
                            await DisplayAlert(tran.ProvideValue("MSG_FAILED"), tran.ProvideValue("MSG_LOGIN_FAILED"), tran.ProvideValue("MSG_OK"));
                        }
                    }
                    catch
                    {
                        await DisplayAlert(tran.ProvideValue("MSG_FAILED"), tran.ProvideValue("MSG_LOGIN_FAILED"), tran.ProvideValue("MSG_OK"));
                    }
                    finally
                    {
                        resultData = null;
                        api = null;
                        // Runs on success, failure and exception alike, so OK is enabled again
                        // whatever the API call did.
                        HideActivity();
                    }
                }
                else
                {
                    await DisplayAlert(tran.ProvideValue("MSG_NETWORK_ERROR"), tran.ProvideValue("MSG_LOGIN_NO_NETWORK"), tran.ProvideValue("MSG_OK"));
                }
                // Restores the OK button on the no-network branch; on the network branch it
                // repeats the finally block's call with the same effect.
                HideActivity();
            }
        }

    }
}
