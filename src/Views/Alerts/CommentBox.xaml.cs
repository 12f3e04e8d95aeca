/*
 * Modal page for editing a Comment, which it uses as its BindingContext. The Comment comes either
 * from an existing object via Update or is built new via Add_New. OK and Cancel share one
 * timestamp that ignores repeated taps, set DialogResult and pop the modal on the main thread.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TelviRa.Model;

namespace TelviRa.Views.Alerts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommentBox : ContentPage
    {
        /// <summary>
        /// The caller reads this after the page is popped; it is true only when OK was the accepted
        /// tap.
        /// </summary>
        public bool DialogResult = false;
        private DateTime button_delay;
        private const int BUTTON_WAIT = 1;

        public Comment comment { get; set; }

        private bool Button_Press_Delay()
        { //stop button spamming
            // button_delay starts at DateTime.MinValue, so the first tap passes. Later taps pass
            // only after Variables.BUTTON_WAIT milliseconds since the last accepted tap, and each
            // accepted tap resets the timestamp.
            if (button_delay.AddMilliseconds(Variables.BUTTON_WAIT) < DateTime.Now) { button_delay = DateTime.Now; return true; }
            else return false;
        }

        public CommentBox()
        {
            InitializeComponent();
        }

        public void Update(Comment o)
        {
            comment = o;
            BindingContext = comment;
        }

        public void Add_New(string message, Model.Enums.enums.Home_Away side, int set, int home_score = -1, int away_score = -1,bool is_set_comment = true, bool show_score = false)
        {
            comment = new Comment(message, side, set, home_score, away_score,is_set_comment,false,false);
            comment.home_score = home_score; comment.away_score = away_score;
            // A null or empty message leaves comment_ecaspe as the constructor set it.
            if(!string.IsNullOrEmpty(message))
            {
                comment.comment_ecaspe = message;
            }
            BindingContext = comment;
        }

        private void cmdCancel_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                DialogResult = false;
                Device.BeginInvokeOnMainThread(async () => {
                    await Navigation.PopModalAsync(); });
            }
        }

        private void cmdOK_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                DialogResult = true;
                Device.BeginInvokeOnMainThread(async () => {
                    await Navigation.PopModalAsync(); });
            }
        }
    }
}
