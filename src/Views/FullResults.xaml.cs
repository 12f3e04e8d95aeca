using System;
using TelviRa.Model;
using TelviRa.Model.Interface;
using TelviRa.Views.Reports;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviRa.Views
{
    /// <summary>
    /// The match results: a row per set played (points, time-outs, substitutions and sanctions of
    /// each team, minutes), the totals, the sets won, the times and the winner, bound to the
    /// current match's ResultsInterfaceModel.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FullResults : ContentPage
    {
        public ResultsInterfaceModel rim;

        public FullResults()
        {
            InitializeComponent();
            MatchModel mm = Variables.gm.current_match;
            rim = new ResultsInterfaceModel(mm);
            rim.Action_Show_Results();
            BindingContext = rim;

            SetModelResults.AddRow(Sets, 0, "Set", "home_team_name", "away_team_name");
            string[] heads = { "T/O", "Subs", "Sanctions" };
            for (int c = 0; c < heads.Length; c++)
                Sets.Children.Add(new Label { Text = heads[c], FontAttributes = FontAttributes.Bold }, 3 + 2 * c, 0);
            Sets.Children.Add(new Label { Text = "Min", FontAttributes = FontAttributes.Bold }, 9, 0);
            int row = 1;
            for (int s = 0; s <= mm.current_set_id; s++)
            {
                if (!mm.set_model[s].game_started)
                    continue;
                string i = "[" + s + "]";
                SetModelResults.AddRow(Sets, row++, "Set " + (s + 1), "home_score" + i, "away_score" + i, "home_time_out" + i, "away_time_out" + i,
                    "home_swap" + i, "away_swap" + i, "home_saction" + i, "away_saction" + i, "duration" + i);
            }
            SetModelResults.AddRow(Sets, row++, "Total", "home_score_total", "away_score_total", "home_time_out_total", "away_time_out_total",
                "home_swap_total", "away_swap_total", "home_sanction_total", "away_sanction_total", "total_duration");
            SetModelResults.AddRow(Sets, row, "Sets won", "home_win_total", "away_win_total");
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
