/*
 * Popup dialog that reads a point count and a comment. OK checks the typed number against the
 * maximum given to the constructor, stores both texts, then raises CloseButtonEventHandler. Cancel
 * raises CancelButtonEventHandler. Both act only when Button_Press_Delay returns true.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviRa.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PointEditDialogV2 : NewPopupDialog
	{
		int MaxPoints;

		public EventHandler CloseButtonEventHandler { get; set; }
		public EventHandler CancelButtonEventHandler { get; set; }

		public string Points { get; set; }
		public string Comment { get; set; }
		
		public PointEditDialogV2(int MaxPoints)
		{
			InitializeComponent();
			this.MaxPoints = MaxPoints;

			OK_Command = new Command(OK_Command_Click);
			Cancel_Command = new Command(Cancel_Command_Click);
		}

		void Cancel_Command_Click()
		{
			if (Button_Press_Delay())
			{
				CancelButtonEventHandler?.Invoke(this, null);
			}
		}

		void OK_Command_Click()
		{
			if (Button_Press_Delay())
			{
				if (!int.TryParse(txtPoints.Text, out int points))
				{
					lblErrors.Text = "Please enter a valid number of points";
					lblErrors.IsVisible = true;
					return;
				}

				// Only the upper bound is checked, and equal passes: with MaxPoints 10, "10" is
				// accepted and "11" shows the error.
				if (points > MaxPoints)
				{
					lblErrors.Text = "You have exceeded the max points that can be deducted";
					lblErrors.IsVisible = true;
					return;
				}

				// Hides the message left by an earlier failed attempt.
				lblErrors.IsVisible = false;

				// Keeps the raw text, not the parsed number, so " 5" passes TryParse and is stored
				// with its space.
				Points = txtPoints.Text;

				Comment = txtComments.Text;

				CloseButtonEventHandler?.Invoke(this, null);
			}
		}
	}
}
