/*
 * A modal page for entering or editing one official: the caller prepares it with Add_New or
 * Update, plus GlobalRole or TeamRole, pushes it, then reads DialogResult and offical after it
 * pops. OK closes the page only when Button_Press_Delay and the model's Validate both pass. Cancel
 * closes it after the delay check alone.
 */
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviRa.Model;
using TelviRa.ResX;

namespace TelviRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddOfficial : TitleMenuOKCancelContentPage
    {
        /// <summary>
        /// Set only by Update or Add_New, and OK_Command_Click calls Validate on it, so one of them
        /// must run before OK is pressed.
        /// </summary>
        public OfficialModel offical { get; set; }
        public bool DialogResult { get; set; }

        public AddOfficial()
        {
            InitializeComponent();
            OK_Command = new Command(OK_Command_Click);
            Cancel_Command = new Command(Cancel_Command_Click);

            TitleImg = "add_offical.png";
        }

        void OK_Command_Click()
        {
            Variables.log.Log_Action(MethodBase.GetCurrentMethod().Name, offical);

            if (Button_Press_Delay() && offical.Validate())
            {
                DialogResult = true;
                Navigation.PopModalAsync();
            }
        }

        void Cancel_Command_Click()
        {
            Variables.log.Log_Action(MethodBase.GetCurrentMethod().Name);

            if (Button_Press_Delay())
            {
                DialogResult = false;
                Navigation.PopModalAsync();
            }
        }


        protected override bool OnBackButtonPressed()
        {
            Variables.log.Log_Action(MethodBase.GetCurrentMethod().Name);
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Replaces the role picker's choices with the match-level roles.
        /// </summary>
        public void GlobalRole()
        {
            txtRole.ItemsSource = new string[] {
					"Referee 1",
					"Referee 2",
					"Referee 3",
					"Commissioner",
					"Linesman 1",
					"Linesman 2",
					"Linesman 3",
					"Linesman 4",
					"Observer"
				};
        }

        public void TeamRole()
        {
            txtRole.ItemsSource = new string[] {
					"Coach",
					"Assistant Coach",
					"Medic",
					"Doctor",
					"Score Keeper 1",
					"Score Keeper 2",
					"Physiotherapist",
					"Field Deputy"
				};
        }


        /// <summary>
        /// The page holds the caller's own object, not a copy, and shows the update title image.
        /// </summary>
        public void Update(OfficialModel o)
        {
            offical = o;
            this.BindingContext = offical;
            TitleImg = "update_offical.png";
        }

        /// <summary>
        /// Creates a new record with a fresh id, marked as manually added.
        /// </summary>
        public void Add_New()
        {
            offical = new OfficialModel();
            offical.id = Helper.Tools.Creat_GUID();
            offical.manually_added = true;
            this.BindingContext = offical;
            TitleImg = "add_offical.png";
        }
    }
}
