/*
 * Base view for popup dialogs. It dims what lies beneath and exposes bindable visibility and
 * enabled flags for OK and Cancel. It also offers two guards against repeated taps, one by time
 * and one by the modal page already on top.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
namespace TelviRa.Views
{
    public class NewPopupDialog : ContentView
    {
        /// <summary>
        /// Each flag defaults to true and binds two-way, so a binding can write the value back.
        /// </summary>
        public static readonly BindableProperty OK_VisibleProperty = BindableProperty.Create("OK_Visible",
                                                                                                          typeof(bool), typeof(TitleMenuOKCancelContentPage), true, BindingMode.TwoWay);

        public static readonly BindableProperty OK_EnabledProperty = BindableProperty.Create("OK_Enabled",
                                                                                                          typeof(bool), typeof(TitleMenuOKCancelContentPage), true, BindingMode.TwoWay);

        public static readonly BindableProperty Cancel_VisibleProperty = BindableProperty.Create("Cancel_Visible",
                                                                                                          typeof(bool), typeof(TitleMenuOKCancelContentPage), true, BindingMode.TwoWay);

        public static readonly BindableProperty Cancel_EnabledProperty = BindableProperty.Create("Cancel_Enabled",
                                                                                                          typeof(bool), typeof(TitleMenuOKCancelContentPage), true, BindingMode.TwoWay);


        public ICommand OK_Command { get; set; }
        public ICommand Cancel_Command { get; set; }


        public NewPopupDialog()
        {
            // Black at 40% opacity, a translucent backdrop.
            BackgroundColor = new Color(0, 0, 0, 0.4);
        }

        public bool OK_Enabled
        {
            get { return (bool)GetValue(OK_EnabledProperty); }
            set { SetValue(OK_EnabledProperty, value); }
        }

        public bool Cancel_Enabled
        {
            get { return (bool)GetValue(Cancel_EnabledProperty); }
            set { SetValue(Cancel_EnabledProperty, value); }
        }

        public bool OK_Visible
        {
            get { return (bool)GetValue(OK_VisibleProperty); }
            set { SetValue(OK_VisibleProperty, value); }
        }

        public bool Cancel_Visible
        {
            get { return (bool)GetValue(Cancel_VisibleProperty); }
            set { SetValue(Cancel_VisibleProperty, value); }
        }


        /// <summary>
        /// Starts at DateTime.MinValue, so the first call always passes.
        /// </summary>
        DateTime button_delay;
        const int BUTTON_WAIT = 1;
        public bool Button_Press_Delay()
        {
            // Passes only if Variables.BUTTON_WAIT (900 ms as set) has gone by since the last
            // accepted press. Taps at 0, 500 and 1000 ms give true, false, true, because a
            // rejected tap doesn't restart the wait.
            if (button_delay.AddMilliseconds(Variables.BUTTON_WAIT) < DateTime.Now)
            {
                button_delay = DateTime.Now;
                return true;
            }
            return false;
        }



        public bool FixDoubleClick(object modalPage)
        {
            // True when no modal is open or the top modal is of another type; false when a page of
            // modalPage's type is already on top, so a second push of that type can be refused.
            if (Navigation.ModalStack.Count == 0 || !Navigation.ModalStack[Navigation.ModalStack.Count - 1].GetType().Equals(modalPage.GetType()))
            { return true; }
            return false;
        }
    }
}
