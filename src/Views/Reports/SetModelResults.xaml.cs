using System;
using TelviRa.Model.Interface;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviRa.Views.Reports
{
    /// <summary>
    /// One set's results (set index from 0): points, time-outs, substitutions, sanctions, the win
    /// and the duration of each team, bound to the match's ResultsInterfaceModel.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetModelResults : ContentPage
    {
        public SetModelResults(int set)
        {
            InitializeComponent();
            lblTitle.Text = "Set " + (set + 1) + " Results";
            Show_Set(Results, set);
        }

        /// <summary>
        /// Fills the grid with the rows of that set and binds it to the results of the current match.
        /// </summary>
        internal static ResultsInterfaceModel Show_Set(Grid grid, int set)
        {
            var rim = new ResultsInterfaceModel(Variables.gm.current_match);
            rim.Action_Show_Results();
            grid.BindingContext = rim;
            string i = "[" + set + "]";
            AddRow(grid, 0, "", "home_team_name", "away_team_name");
            AddRow(grid, 1, "Points", "home_score" + i, "away_score" + i);
            AddRow(grid, 2, "Time-outs", "home_time_out" + i, "away_time_out" + i);
            AddRow(grid, 3, "Substitutions", "home_swap" + i, "away_swap" + i);
            AddRow(grid, 4, "Sanctions", "home_saction" + i, "away_saction" + i);
            AddRow(grid, 5, "Won", "home_win" + i, "away_win" + i);
            AddRow(grid, 6, "Minutes", "duration" + i);
            return rim;
        }

        /// <summary>
        /// A row of the grid: its title, then a label bound to each path.
        /// </summary>
        internal static void AddRow(Grid grid, int row, string title, params string[] paths)
        {
            grid.Children.Add(new Label { Text = title, FontAttributes = FontAttributes.Bold }, 0, row);
            for (int c = 0; c < paths.Length; c++)
            {
                var l = new Label();
                l.SetBinding(Label.TextProperty, paths[c]);
                grid.Children.Add(l, c + 1, row);
            }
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
