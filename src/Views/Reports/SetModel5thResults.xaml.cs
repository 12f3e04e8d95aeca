using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviRa.Views.Reports
{
    /// <summary>
    /// The deciding set's results (the 5th, or the 3rd of a 3-set match), with the rows of a set.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetModel5thResults : ContentPage
    {
        public SetModel5thResults(int set)
        {
            InitializeComponent();
            lblTitle.Text = "Set " + (set + 1) + " Results (deciding set)";
            SetModelResults.Show_Set(Results, set);
        }

        void cmdOK_Clicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// A report may be read either way up: rotation is free while it is shown.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            MessagingCenter.Send(this, "allowLandScapePortrait");
        }
    }
}
