/*
 * Shows a modal message or yes/no dialog with a title, message and icon, and records the choice in
 * dialog_result before popping itself off the modal stack. When a time-out kind is given, a
 * one-second timer counts ticks in shared state and shows the count on the main thread until 30 or
 * 60 ticks. It then shows a red elapsed notice and disposes the timer. Button taps are debounced
 * by a shared timestamp, back presses are swallowed, and orientation messages are sent on appear
 * and disappear.
 */
using CustomRenderer;
using System;
using System.Threading;
using TelviRa.Model.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviRa.Views.Alerts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DialogMessage : ContentPage
	{
		/// <summary>
		/// Set by the first accepted OK, so a later OK tap cannot set the result or pop the page
		/// again.
		/// </summary>
		bool _OKClicked;

		public bool dialog_result { get; set; }
		private enums.time_out time_out_timer;
		TimerExampleState s = new TimerExampleState();
		bool landscape = true;
		DateTime button_delay;
		private const int BUTTON_WAIT = 1;

		/// <summary>
		/// Returns true and restamps button_delay only once Variables.BUTTON_WAIT milliseconds have
		/// passed since the last accepted press; the default DateTime lets the first press through.
		/// </summary>
		private bool Button_Press_Delay()
		{
			if (button_delay.AddMilliseconds(Variables.BUTTON_WAIT) < DateTime.Now)
			{
				button_delay = DateTime.Now;
				return true;
			}
			else
			{
				return false;
			}
		}
		private void Start_timer()
		{
			TimerCallback callback = new TimerCallback(CheckStatus);
			// The first tick comes after 1000 ms, then every 1000 ms; the callback runs off the UI
			// thread, so label updates go through BeginInvokeOnMainThread.
			Timer stateTimer = new Timer(callback, s, 1000, 1000);
			s.tmr = stateTimer;
		}
		private void CheckStatus(Object state)
		{
			TimerExampleState s = (TimerExampleState)state;
			string msg = "";
			s.counter = s.counter + 1;
			switch (time_out_timer)
			{
				case enums.time_out.TO_30:
					// The counter reaches 30 on the thirtieth tick, about 30 seconds in; ticks 1
					// to 29 only show the count.
					if (s.counter > 29)
					{
						msg = "30 Timeout Elapsed";
						Stop_Timer();
						Device.BeginInvokeOnMainThread(() =>
						{
							lblTimer.TextColor = Xamarin.Forms.Color.Red;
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
					break;

				case enums.time_out.TTO_60:
					if (s.counter > 59)
					{
						msg = "60 Technical Timeout Elapsed";
						Stop_Timer();
						Device.BeginInvokeOnMainThread(() =>
						{
							lblTimer.TextColor = Xamarin.Forms.Color.Red;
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
					break;
			}
		}
		private void Stop_Timer()
		{
			if (s.tmr != null)
			{
				s.tmr.Dispose();
			}
			// Clearing the reference makes a second stop, such as a button tap after the timeout,
			// skip the dispose.
			s.tmr = null;
		}

		public DialogMessage(string title, string message, bool message_only = true,
			string icon = "ic_action_cloud_download.png", enums.time_out time_out_timer = enums.time_out.None,
			bool landscape = true)
		{

			InitializeComponent();
			this.time_out_timer = time_out_timer;
			Title = title;
			this.landscape = landscape;

			txtTitle.Text = title;
			txMessage.Text = message;
			imgLogo.Source = icon;
			_OKClicked = false;
			if (message_only)
			{
				fraDialogRes.IsVisible = false;
				cmdOK2.IsVisible = true;
			}
			else
			{
				fraDialogRes.IsVisible = true;
				cmdOK2.IsVisible = false;
			}
			if (this.time_out_timer != enums.time_out.None)
			{
				Start_timer();
			}


		}

		protected override bool OnBackButtonPressed()
		{
			// Returning true consumes the hardware back press, so the dialog closes only through
			// its buttons.
			return true;
		}

		void cmdCancel_Clicked(object sender, EventArgs e)
		{
			if (Button_Press_Delay())
			{
				dialog_result = false;
				Navigation.PopModalAsync();
				if (time_out_timer != enums.time_out.None)
				{
					Stop_Timer();
				}
			}
		}

		void cmdOK_Clicked(System.Object sender, System.EventArgs e)
		{
			if (Button_Press_Delay())
			{
				if (!_OKClicked)
				{
					_OKClicked = true;
					dialog_result = true;
					Navigation.PopModalAsync();
					if (time_out_timer != enums.time_out.None)
					{
						Stop_Timer();
					}
				}
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			if (landscape)
			{
				MessagingCenter.Send(this, "preventPortrait");
			}
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Sent on every disappearance, even when landscape was false and no portrait lock was
			// requested.
			MessagingCenter.Send(this, "allowLandScapePortrait");
		}
	}
}
