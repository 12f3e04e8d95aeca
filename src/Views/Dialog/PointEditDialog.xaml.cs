/*
 * Shows a points-entry dialog that checks a typed deduction against a cap given at construction
 * and reports back through two assignable handlers. Both buttons share a time gate, so repeat taps
 * inside the wait window are ignored. On a valid close, Points and Comment get the entered text
 * before CloseButtonEventHandler runs, so the host reads them from that handler onward.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviRa.Views.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PointEditDialog : ContentView
    {
        /// <summary>
        /// Starts at DateTime.MinValue, so the first press passes the gate; afterwards it holds the
        /// time of the last accepted press.
        /// </summary>
        private DateTime button_delay = new DateTime();
        const int BUTTON_WAIT = 1;

        bool Button_Press_Delay()
        {
            if (button_delay.AddMilliseconds(Variables.BUTTON_WAIT) < DateTime.Now)
            {
                button_delay = DateTime.Now;
                return true;
            }
            return false;
        }

        private int MaxPoints;

        public PointEditDialog(int MaxPoints)
        {
            InitializeComponent();
            this.MaxPoints = MaxPoints;
            CloseButton.Clicked += CloseButton_Clicked;
            CloseCancel.Clicked += CancelButton_Clicked;
        }

        public EventHandler CloseButtonEventHandler { get; set; }
        public EventHandler CancelButtonEventHandler { get; set; }

        public string Points { get; set; }
        public string Comment { get; set; }

        void CancelButton_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay() == true)
            {
                CancelButtonEventHandler?.Invoke(this, e);
            }
        }

        void CloseButton_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay() == true)
            {
                int points;
                // Empty, null or non-numeric text fails TryParse and keeps the dialog open with an
                // error shown.
                if (!int.TryParse(txtPoints.Text, out points))
                {
                    lblErrors.Text = "Please enter a valid number of points";
                    lblErrors.IsVisible = true;
                    return;
                }
                // For example, with MaxPoints 5, entering 6 shows this error while 5 is accepted.
                if (points > MaxPoints)
                {
                    lblErrors.Text = "You have exceeded the max points that can be deducted";
                    lblErrors.IsVisible = true;
                    return;
                }
                lblErrors.IsVisible = false;
                Points = txtPoints.Text;
                Comment = txtComments.Text;
                CloseButtonEventHandler?.Invoke(this, e);
            }
        }
    }
}
