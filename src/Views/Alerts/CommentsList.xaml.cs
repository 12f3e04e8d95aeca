/*
 * Fills CommentView with two labels per note, taken from the match that was current when the page
 * was built. Build_Comments clears and refills the whole list, first from the constructor and
 * again after each confirmed CommentBox.
 */
using System;
using TelviRa.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static TelviRa.Model.Enums.enums;

namespace TelviRa.Views.Alerts
{
    /// <summary>
    /// The notes of the match, or of the current set only, and a new note through CommentBox.
    /// comment_updated tells the caller, once the page is gone, that a note was added.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommentsList : ContentPage
    {
        public bool comment_updated = false;
        MatchModel mm;
        bool all_sets;
        bool is_set_comment;

        public CommentsList(bool all_sets, bool is_set_comment)
        {
            InitializeComponent();
            mm = Variables.gm.current_match;
            this.all_sets = all_sets;
            this.is_set_comment = is_set_comment;
            Build_Comments();
        }

        void Build_Comments()
        {
            CommentView.Children.Clear();
            // With all_sets, the match-level notes come first, then every set's notes in set_model
            // order; otherwise the match-level notes are left out.
            if (all_sets)
            {
                foreach (Comment c in mm.comments)
                {
                    Add_Comment(c);
                }
            }
            foreach (SetModel set in mm.set_model)
            {
                // Null sets are skipped; without all_sets, only the set whose set_id equals
                // current_set_id is shown.
                if (set != null && (all_sets || set.set_id == mm.current_set_id))
                {
                    foreach (Comment c in set.comments)
                    {
                        Add_Comment(c);
                    }
                }
            }
        }

        void Add_Comment(Comment c)
        {
            // The header shows the set and score only when the note has a score; for example, an
            // empty score gives just the time.
            CommentView.Children.Add(new Label { Text = c.gettime + (string.IsNullOrEmpty(c.score) ? "" : "  Set:" + c.getset + " Score: " + c.score), FontSize = 10 });
            CommentView.Children.Add(new Label { Text = c.comment_ecaspe });
        }

        private void cmdAdd_Clicked(object sender, EventArgs e)
        {
            CommentBox box = new CommentBox();
            // The new note starts with no side, the current set's number and its running scores.
            box.Add_New("", Home_Away.None, mm.current_set_id, mm.current_set.home_team_score, mm.current_set.away_team_score, is_set_comment);
            box.Disappearing += (sender2, e2) =>
            {
                if (box.DialogResult)
                {
                    // The note always goes into the current set, even when all sets are listed.
                    mm.current_set.comments.Add(box.comment);
                    comment_updated = true;
                    Build_Comments();
                }
            };
            Navigation.PushModalAsync(box);
        }

        private void cmdOK_Clicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
    }
}
