/*
 * Shows a dialog with a title and a close button and, for any timeout mode other than None, counts
 * elapsed seconds in a label. A System.Threading.Timer ticks every second on a background thread.
 * Each tick raises the counter in a shared state object and sends label updates to the UI thread.
 * Once the count passes the limit for TO_30 or TTO_60, the timer is stopped and a red message is
 * shown. The first close click stops the timer and raises CloseButtonEventHandler.
 */
using System;
using System.Threading;
using TelviRa.Model.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviRa.Views.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimeOutDialog : ContentView
    {
        public EventHandler CloseButtonEventHandler { get; set; }
        public string TextInputResult { get; set; }

        enums.time_out time_out_timer;
        bool close_clicked = true;
        /// <summary>
        /// Handed to the timer as its state argument; holds the tick counter and the timer itself,
        /// so Stop_Timer can reach and dispose it.
        /// </summary>
        TimerExampleState s = new TimerExampleState();

        public TimeOutDialog(string titleText, string closeButtonText, enums.time_out time_out_timer)
        {
            InitializeComponent();

            this.time_out_timer = time_out_timer;

            TitleLabel.Text = titleText;
            CloseButton.Text = closeButtonText;

            // None starts no timer, so the label stays empty.
            if (this.time_out_timer != enums.time_out.None)
            {
                Start_timer();
            }

            close_clicked = false;

            CloseButton.Clicked += CloseButton_Clicked;
        }

        private void Start_timer()
        {
            TimerCallback timerCallback = new TimerCallback(CheckStatus);

            // The first tick comes after 1000 ms and then every 1000 ms, on a thread-pool thread
            // rather than the UI thread.
            System.Threading.Timer stateTimer = new System.Threading.Timer(timerCallback, s, 1000, 1000);

            s.tmr = stateTimer;

        }

        private void CheckStatus(Object state)
        {
            TimerExampleState s = (TimerExampleState)state;
            var msg = "";

            // Counts ticks, so under TO_30 the tenth tick shows "10" and the thirtieth (30 > 29)
            // ends the count.
            s.counter++;

            if (time_out_timer == enums.time_out.TO_30)
            {
                if (s.counter > 29)
                {
                    msg = "30 Timeout Elapsed";
                    Stop_Timer();
                    // This runs on the timer thread, so label changes are posted to the main
                    // thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        lblTimer.TextColor = Color.Red;
                        lblTimer.Text = msg;
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        lblTimer.Text = s.counter.ToString();
                    });
                }
            }
            else if (time_out_timer == enums.time_out.TTO_60)
            {
                if (s.counter > 59)
                {
                    msg = "60 Technical Timeout Elapsed";
                    Stop_Timer();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        lblTimer.TextColor = Color.Red;
                        lblTimer.Text = msg;
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        lblTimer.Text = s.counter.ToString();
                    });
                }
            }

        }

        private void Stop_Timer()
        {
            // The timer callback and OK may both get here: taking and clearing the field in one
            // step leaves only one of them to dispose it.
            var tmr = Interlocked.Exchange(ref s.tmr, null);
            if (tmr != null)
            {
                tmr.Dispose();
            }
        }

        void CloseButton_Clicked(object sender, EventArgs e)
        {
            // Only the first click stops the timer and raises the event; later clicks do nothing.
            if (close_clicked == false)
            {
                close_clicked = true;
                Stop_Timer();
                CloseButtonEventHandler?.Invoke(this, e);
            }
        }
    }
}
