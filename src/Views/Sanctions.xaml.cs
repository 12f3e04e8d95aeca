/*
 * Lists every sanction of the current match as text. Sets that are null are skipped. For each
 * remaining set, the home sanctions come first and then the away ones, and each becomes one Label
 * in SanctionView. The person sanctioned is named by matching the sanction id against the side's
 * players, then its officials; when neither matches, the sanction is shown as the team's.
 */
using System;
using System.Linq;
using TelviRa.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviRa.Views
{
    /// <summary>
    /// The sanctions of the match, set by set: team, card, who (the team, a player or an official),
    /// the score when given, and the note.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Sanctions : ContentPage
    {
        public Sanctions()
        {
            InitializeComponent();
            MatchModel mm = Variables.gm.current_match;
            foreach (SetModel set in mm.set_model.Where(n => n != null))
            {
                foreach (SanctionModel s in set.home_team_sanctions.Concat(set.away_team_sanctions))
                {
                    TeamModel team = mm.Side(s.team);
                    string who = "Team";
                    // A player whose id matches wins over an official with the same id, because
                    // the official is used only when p is null.
                    PlayerModel p = team.players.FirstOrDefault(n => n.id == s.id);
                    OfficialModel o = team.officials.FirstOrDefault(n => n.id == s.id);
                    if (p != null)
                        who = p.shirt_number + " " + p.last_name;
                    else if (o != null)
                        who = o.last_name + " (" + o.role + ")";
                    // set_id is shown plus one, so set_id 0 reads "Set 1". The notes go on a new
                    // line only when they are not empty.
                    SanctionView.Children.Add(new Label
                    {
                        Text = "Set " + (set.set_id + 1) + " " + team.name + ": " + s.card + " " + who + " at " + s.home_score + ":" + s.away_score
                            + (string.IsNullOrEmpty(s.notes) ? "" : "\r\n" + s.notes)
                    });
                }
            }
        }

        void cmdOK_Clicked(object sender, EventArgs e)
        {
            // Closes the page without awaiting the pop animation.
            Navigation.PopModalAsync();
        }
    }
}
