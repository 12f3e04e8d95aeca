using System;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TelviRa.Model.Enums;
using TelviRa.Validation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviRa.Views
{
    /// <summary>
    /// Shows the set-up errors of one part: a team's players or staff, or with side None the match
    /// officials. dialog_result is true for Correct (stay on the page), false for Leave (the part
    /// is left not complete); it is read when the popup disappears.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MatchSetupAlert : PopupPage
    {
        private ResX.TranslateExtension trans = new ResX.TranslateExtension();
        private bool closed = false;

        public bool dialog_result { get; set; }

        public MatchSetupAlert(ValidationResults res, enums.Home_Away side)
        {
            InitializeComponent();
            if (side == enums.Home_Away.None)
                lblTitle.Text = trans.ProvideValue("MSM_LBL_EDIT_OFFICIALS");
            else
                lblTitle.Text = Variables.gm.current_match.Side(side).name;
            ViewErrors.ItemsSource = res.errors.Concat(res.home_team).Concat(res.away_team).ToList();
        }

        void cmdCorrect_Clicked(object sender, EventArgs e)
        {
            Close(true);
        }

        void cmdLeave_Clicked(object sender, EventArgs e)
        {
            Close(false);
        }

        // A second tap must not pop the page below the popup.
        void Close(bool result)
        {
            if (!closed)
            {
                closed = true;
                dialog_result = result;
                PopupNavigation.Instance.PopAsync();
            }
        }
    }
}
