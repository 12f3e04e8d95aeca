/*
 * Shows the current match's comments as stacked labels on a modal page, built once when the page
 * is created, and closes the page from an OK button whose presses are throttled by a stored
 * timestamp.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviRa.Model;

namespace TelviRa.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Comments : ContentPage
	{
		MatchModel mm;
		private DateTime button_delay;
		private const int BUTTON_WAIT = 1;
		bool Button_Press_Delay()
        {
			// button_delay starts at DateTime's minimum value, so the first press passes; later
			// presses pass only after Variables.BUTTON_WAIT milliseconds since the last accepted
			// one.
			if (button_delay.AddMilliseconds(Variables.BUTTON_WAIT) < DateTime.Now)
			{
				button_delay = DateTime.Now;
				return true;
			}
			return false;
		}


		public Comments ()
		{
			InitializeComponent ();
			mm = Variables.gm.current_match;
			Build_Comments();
		}

		void Build_Comments()
        {
			CommentView.Children.Clear();
			foreach (Comment c in mm.all_comments)
            {
				Label DateLabel = new Label();
				DateLabel.Text = c.gettime;
				DateLabel.FontSize = 10;
				DateLabel.Margin = new Thickness(0, 0,0,0);
			    CommentView.Children.Add(DateLabel);
				// The set and score line appears only for comments that carry a score.
				if (!String.IsNullOrEmpty(c.score))
                {
					Label ScoreLabel = new Label();
					ScoreLabel.Text = "Set:" + c.getset + " Score: " + c.score;
					ScoreLabel.FontSize = 10;
					ScoreLabel.Margin = new Thickness(0,0,0,0);
					CommentView.Children.Add(ScoreLabel);
				}
				Label EcaseLabel = new Label();
				EcaseLabel.Text = c.comment_ecaspe;
				CommentView.Children.Add(EcaseLabel);
			}
        }

        private void cmdOK_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
				Navigation.PopModalAsync();
			}
        }
    }
}
