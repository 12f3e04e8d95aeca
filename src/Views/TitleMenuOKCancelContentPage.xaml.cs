/*
 * A ContentPage base class that holds the state of a shared title bar: visibility and enabled
 * flags for OK, Done, Cancel, Create and Reset, four menu entries with texts, an info text, an
 * activity flag and a banner image. The flags and texts are bindable properties that default to
 * two-way binding, so bound controls and view models can both read and change them. The nine
 * commands are plain properties, and they reach bound controls only when Hand_On_Commands raises
 * PropertyChanged for them, on parent set and on appearing. OnSizeAllocated hides the banner in
 * landscape unless Disable_Banner is set, and Button_Press_Delay and FixDoubleClick help derived
 * pages drop repeated taps.
 */
using System;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviRa.Views
{
    /// <summary>
    /// A new instance shows OK, Cancel and the banner, hides Done, Reset, Create, the menu, its
    /// four entries, the info text and the activity flag, and enables every button, until a derived
    /// page or binding changes them.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class TitleMenuOKCancelContentPage : ContentPage
    {
        /// <summary>
        /// TwoWay is only the default mode: a binding that sets no Mode of its own both pushes this
        /// flag to the bound control and writes changes back to the source.
        /// </summary>
        public static readonly BindableProperty OK_VisibleProperty = BindableProperty.Create(nameof(OK_Visible), typeof(Boolean), typeof(TitleMenuOKCancelContentPage), true, BindingMode.TwoWay);
        public static readonly BindableProperty Done_VisibleProperty = BindableProperty.Create(nameof(Done_Visible), typeof(bool), typeof(TitleMenuOKCancelContentPage), false, BindingMode.TwoWay);
        public static readonly BindableProperty Reset_VisibleProperty = BindableProperty.Create(nameof(Reset_Visible), typeof(bool), typeof(TitleMenuOKCancelContentPage), false, BindingMode.TwoWay);
        public static readonly BindableProperty Create_VisibleProperty = BindableProperty.Create(nameof(Create_Visible), typeof(bool), typeof(TitleMenuOKCancelContentPage), false, BindingMode.TwoWay);



        public static readonly BindableProperty Cancel_VisibleProperty = BindableProperty.Create(nameof(Cancel_Visible), typeof(Boolean), typeof(TitleMenuOKCancelContentPage), true, BindingMode.TwoWay);

        /// <summary>
        /// Assigning a command raises no change notification, so a command set or replaced after
        /// the page has appeared reaches bound controls only on the next OnAppearing or
        /// OnParentSet.
        /// </summary>
        public ICommand OK_Command {get;set;}
        public ICommand Done_Command { get; set; }
        public ICommand Cancel_Command { get; set; }
        public ICommand Create_Command { get; set; }
        public ICommand Reset_Command { get; set; }

        public ICommand Menu1_Command { get; set; }
        public ICommand Menu2_Command { get; set; }
        public ICommand Menu3_Command { get; set; }
        public ICommand Menu4_Command { get; set; }
        /// <summary>
        /// This flag is read only in OnSizeAllocated, so changing it has no effect until the next
        /// layout pass. While it is true, TitleImg_Visible keeps whatever value it last had, which
        /// is true on a new page.
        /// </summary>
        public bool Disable_Banner {get; set;}

        public static readonly BindableProperty OK_EnabledProperty = BindableProperty.Create(nameof(OK_Enabled), typeof(bool), typeof(TitleMenuOKCancelContentPage), true, BindingMode.TwoWay);
        public static readonly BindableProperty Done_EnabledProperty = BindableProperty.Create(nameof(Done_Enabled), typeof(bool), typeof(TitleMenuOKCancelContentPage), true, BindingMode.TwoWay);
        public static readonly BindableProperty Reset_EnabledProperty = BindableProperty.Create(nameof(Reset_Enabled), typeof(bool), typeof(TitleMenuOKCancelContentPage), true, BindingMode.TwoWay);
        public static readonly BindableProperty Create_EnabledProperty = BindableProperty.Create(nameof(Create_Enabled), typeof(bool), typeof(TitleMenuOKCancelContentPage), true, BindingMode.TwoWay);
        public static readonly BindableProperty Cancel_EnabledProperty = BindableProperty.Create(nameof(Cancel_Enabled), typeof(Boolean), typeof(TitleMenuOKCancelContentPage), true, BindingMode.TwoWay);

        /// <summary>
        /// This accessor sits above Info_TextProperty, but static fields are initialised before any
        /// instance exists, so the order does not matter. The default text is an empty string.
        /// </summary>
        public string Info_Text
        {
            get { return (string)GetValue(Info_TextProperty); }
            set { SetValue(Info_TextProperty, value); }
        }
        public static readonly BindableProperty Info_VisibleProperty = BindableProperty.Create(nameof(Info_Visible), typeof(Boolean), typeof(TitleMenuOKCancelContentPage), false, BindingMode.TwoWay);
        public static readonly BindableProperty Info_TextProperty = BindableProperty.Create(nameof(Info_Text), typeof(String), typeof(TitleMenuOKCancelContentPage), "", BindingMode.TwoWay);

        public static readonly BindableProperty TitleImg_VisibleProperty = BindableProperty.Create(nameof(TitleImg_Visible), typeof(Boolean), typeof(TitleMenuOKCancelContentPage), true, BindingMode.TwoWay);



        public bool Info_Visible
        {
            get { return (Boolean)GetValue(Info_VisibleProperty); }
            set { SetValue(Info_VisibleProperty, value); }
        }

        public bool Reset_Enabled
        {
            get { return (bool)GetValue(Reset_EnabledProperty); }
            set { SetValue(Reset_EnabledProperty, value); }
        }

        public bool Reset_Visible
        {
            get { return (bool)GetValue(Reset_VisibleProperty); }
            set { SetValue(Reset_VisibleProperty, value); }
        }

        public bool Create_Enabled
        {
            get { return (bool)GetValue(Create_EnabledProperty); }
            set { SetValue(Create_EnabledProperty, value); }
        }

        public bool Create_Visible
        {
            get { return (bool)GetValue(Create_VisibleProperty); }
            set { SetValue(Create_VisibleProperty, value); }
        }

        public bool Done_Enabled
        {
            get { return (bool)GetValue(Done_EnabledProperty); }
            set { SetValue(Done_EnabledProperty, value); }
        }

        public bool Done_Visible
        {
            get { return (bool)GetValue(Done_VisibleProperty); }
            set { SetValue(Done_VisibleProperty, value); }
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
            get { return (Boolean)GetValue(OK_VisibleProperty); }
            set { SetValue(OK_VisibleProperty, value); }
        }

        public bool Cancel_Visible
        {
            get { return (Boolean)GetValue(Cancel_VisibleProperty); }
            set { SetValue(Cancel_VisibleProperty, value); }
        }

        public string Menu1_Text
        {
            get { return (String)GetValue(Menu1_TextProperty); }
            set { SetValue(Menu1_TextProperty, value); }
        }

        public string Menu2_Text
        {
            get { return (String)GetValue(Menu2_TextProperty); }
            set { SetValue(Menu2_TextProperty, value); }
        }

        public string Menu3_Text
        {
            get { return (String)GetValue(Menu3_TextProperty); }
            set { SetValue(Menu3_TextProperty, value); }
        }

        public string Menu4_Text
        {
            get { return (String)GetValue(Menu4_TextProperty); }
            set { SetValue(Menu4_TextProperty, value); }
        }

        public bool Menu_Visible
        {
            get { return (Boolean)GetValue(Menu_VisibleProperty); }
            set { SetValue(Menu_VisibleProperty, value); }
        }

        public bool Menu1_Visible
        {
            get { return (Boolean)GetValue(Menu1_VisibleProperty); }
            set { SetValue(Menu1_VisibleProperty, value); }
        }

        public bool Menu2_Visible
        {
            get { return (Boolean)GetValue(Menu2_VisibleProperty); }
            set { SetValue(Menu2_VisibleProperty, value); }
        }

        public bool Menu3_Visible
        {
            get { return (Boolean)GetValue(Menu3_VisibleProperty); }
            set { SetValue(Menu3_VisibleProperty, value); }
        }

        public bool Menu4_Visible
        {
            get { return (Boolean)GetValue(Menu4_VisibleProperty); }
            set { SetValue(Menu4_VisibleProperty, value); }
        }

        public static readonly BindableProperty Menu_VisibleProperty = BindableProperty.Create(nameof(Menu_Visible), typeof(Boolean), typeof(TitleMenuOKCancelContentPage), false, BindingMode.TwoWay);
        public static readonly BindableProperty Menu1_VisibleProperty = BindableProperty.Create(nameof(Menu1_Visible), typeof(Boolean), typeof(TitleMenuOKCancelContentPage), false, BindingMode.TwoWay);
        public static readonly BindableProperty Menu2_VisibleProperty = BindableProperty.Create(nameof(Menu2_Visible), typeof(Boolean), typeof(TitleMenuOKCancelContentPage), false, BindingMode.TwoWay);
        public static readonly BindableProperty Menu3_VisibleProperty = BindableProperty.Create(nameof(Menu3_Visible), typeof(Boolean), typeof(TitleMenuOKCancelContentPage), false, BindingMode.TwoWay);
        public static readonly BindableProperty Menu4_VisibleProperty = BindableProperty.Create(nameof(Menu4_Visible), typeof(Boolean), typeof(TitleMenuOKCancelContentPage), false, BindingMode.TwoWay);

        /// <summary>
        /// The menu texts default to the placeholders "Menu1" to "Menu4", which stay visible as
        /// labels if a page shows an entry without setting its text.
        /// </summary>
        public static readonly BindableProperty Menu1_TextProperty = BindableProperty.Create(nameof(Menu1_Text), typeof(String), typeof(TitleMenuOKCancelContentPage), "Menu1", BindingMode.TwoWay);
        public static readonly BindableProperty Menu2_TextProperty = BindableProperty.Create(nameof(Menu2_Text), typeof(String), typeof(TitleMenuOKCancelContentPage), "Menu2", BindingMode.TwoWay);
        public static readonly BindableProperty Menu3_TextProperty = BindableProperty.Create(nameof(Menu3_Text), typeof(String), typeof(TitleMenuOKCancelContentPage), "Menu3", BindingMode.TwoWay);
        public static readonly BindableProperty Menu4_TextProperty = BindableProperty.Create(nameof(Menu4_Text), typeof(String), typeof(TitleMenuOKCancelContentPage), "Menu4", BindingMode.TwoWay);
        public string TitleImg
        {
            get { return (string)GetValue(TitleImgProperty); }
            set { SetValue(TitleImgProperty, value); }
        }

        public bool Activity_Visible
        {
            get { return (Boolean)GetValue(Activity_VisibleProperty); }
            set { SetValue(Activity_VisibleProperty, value); }
        }

        public bool TitleImg_Visible
        {
            get { return (Boolean)GetValue(TitleImg_VisibleProperty); }
            set { SetValue(TitleImg_VisibleProperty, value); }
        }

        public static readonly BindableProperty Activity_VisibleProperty = BindableProperty.Create(nameof(Activity_Visible), typeof(Boolean), typeof(TitleMenuOKCancelContentPage), false, BindingMode.TwoWay);

        /// <summary>
        /// The banner source is stored as a plain string file name, not as an ImageSource.
        /// </summary>
        public static readonly BindableProperty TitleImgProperty = BindableProperty.Create(nameof(TitleImg), typeof(String), typeof(TitleMenuOKCancelContentPage), "fullbanner.png", BindingMode.TwoWay);
        /// <summary>
        /// This starts as DateTime.MinValue, so the first call to Button_Press_Delay always passes.
        /// </summary>
        private DateTime button_delay;
        private const int BUTTON_WAIT = 1;

        /// <summary>
        /// Returns true and restarts the timer only when more than Variables.BUTTON_WAIT
        /// milliseconds have passed since the last accepted press. A rejected press does not move
        /// the timer. For a wait of 500 ms: a press at 0 ms is accepted, presses at 300 ms and 450
        /// ms are rejected, and a press at 600 ms is accepted and becomes the new start.
        /// </summary>
        public bool Button_Press_Delay()
        {
            // The comparison uses local DateTime.Now, so a change of the system clock can shift
            // the window.
            if (button_delay.AddMilliseconds(Variables.BUTTON_WAIT) < DateTime.Now)
            {
                button_delay = DateTime.Now;
                return true;
            }

            return false;
        }


        /// <summary>
        /// Returns true when pushing modalPage would not put a second page of the same type on top
        /// of the modal stack. That is the case when the stack is empty or the top page's type
        /// differs from modalPage's. Only the top page is checked, and type equality is exact, so a
        /// derived type counts as different.
        /// </summary>
        public bool FixDoubleClick(Object modalPage)
        {
            // The Count == 0 test short-circuits first, so an empty stack returns true without
            // calling modalPage.GetType(). With a non-empty stack, a null modalPage throws
            // NullReferenceException.
            if(Navigation.ModalStack.Count == 0 || Navigation.ModalStack[Navigation.ModalStack.Count - 1].GetType() != modalPage.GetType()) { return true; }
            return false;
        }

        /// <summary>
        /// The base call runs first so that the layout completes before the banner flag changes.
        /// Setting TitleImg_Visible raises a change only when the value actually differs.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (Disable_Banner == false)
            {
                // Only width strictly greater than height counts as landscape. A square size such
                // as 400 by 400 takes the else branch and shows the banner.
                if (width > height)
                {
                    TitleImg_Visible = false;
                }
                else
                {
                    TitleImg_Visible = true;
                }
            }
        }

        public TitleMenuOKCancelContentPage()
        {
        }

        /// <summary>
        /// The commands are plain properties that the pages set after InitializeComponent: once the
        /// page is shown, the template's buttons are told to read them. A tab of a TabbedPage gets
        /// its parent inside InitializeComponent, before its commands are set: it hands them on when
        /// it appears.
        /// </summary>
        protected override void OnParentSet()
        {
            // The base class does its own parent handling before the commands are announced.
            base.OnParentSet();
            Hand_On_Commands();
        }

        /// <summary>
        /// Runs on every appearance, so returning from a pushed page announces the commands again.
        /// This also picks up any command a page replaced while it was hidden.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Hand_On_Commands();
        }

        /// <summary>
        /// Raising PropertyChanged with each command's name makes bindings on those properties read
        /// the current value. A command that is still null is read as null, and its control gets no
        /// command. Announcing the same names twice only makes the bindings read them again.
        /// </summary>
        void Hand_On_Commands()
        {
            foreach (string name in new[] { nameof(OK_Command), nameof(Done_Command), nameof(Cancel_Command), nameof(Create_Command), nameof(Reset_Command),
                nameof(Menu1_Command), nameof(Menu2_Command), nameof(Menu3_Command), nameof(Menu4_Command) })
                OnPropertyChanged(name);
        }
    }
}
