/*
 * Shows a start-match dialog with a caller-supplied title and button caption, and forwards the
 * button's click to the host through CloseButtonEventHandler.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviRa.Views.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartMatchDialog : ContentView
    {
        public StartMatchDialog(string titleText, string closeButtonText)
        {
            InitializeComponent();
            TitleLabel.Text = titleText;
            CloseButton.IsEnabled = true;
            CloseButton.Text = closeButtonText;
            CloseButton.Clicked += CloseButton_Clicked;
        }

        public EventHandler CloseButtonEventHandler { get; set; }

        public string TextInputResult { get; set; }

        void CloseButton_Clicked(object sender, EventArgs e)
        {
            // The button is disabled before the host is notified so that repeated taps cannot
            // raise the handler again, and nothing here re-enables it.
            CloseButton.IsEnabled = false;
            CloseButtonEventHandler?.Invoke(this, e);
        }
    }

    class TimerExampleState
    {
        public int counter = 0;
        public System.Threading.Timer tmr;
    }
}
