/*
 * Modal page for adding or editing a player. The caller must call Update or Add_New before showing
 * it, because that sets the bound player. OK validates the player, sets DialogResult to true and
 * closes the page. Cancel sets it to false and closes. The caller reads DialogResult after the
 * page is closed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CustomRenderer;
using TelviRa.Model;

namespace TelviRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddPlayer : TitleMenuOKCancelContentPage
    {
        public PlayerModel player { get; set; }
        /// <summary>
        /// This stays false unless Save runs.
        /// </summary>
        public bool DialogResult = false;

        public AddPlayer()
        {
            InitializeComponent();

            OK_Command = new Command(OK_Command_Click);
            Cancel_Command = new Command(Cancel_Command_Click);
            TitleImg = "add_player.png";

        }

        public void Update(PlayerModel o)
        {
            TitleImg = "update_player.png";
            player = o;

            this.BindingContext = this.player;

        }

        public void Add_New()
        {
            player = new PlayerModel();
            // Only new players get a generated id here. Update keeps the existing one.
            player.id = Helper.Tools.Creat_GUID();
            TitleImg = "add_player.png";
            player.manually_added = true;
            this.BindingContext = this.player;
        }

        public void Save()
        {
            DialogResult = true;
            // DialogResult is set before the pop, so a caller reading it after the page closes
            // sees the outcome. The pop is not awaited.
            Navigation.PopModalAsync();

        }
        public void Cancel()
        {
            DialogResult = false;
            Navigation.PopModalAsync();
        }

        private void OK_Command_Click()
        {
            if ( Button_Press_Delay() )
            {
                // If validation fails, the page stays open and DialogResult is unchanged.
                if ( this.player.Validate() )
                {
                    this.Save();
                }
            }
        }

        private void Cancel_Command_Click()
        {
            if ( Button_Press_Delay() )
            {
                this.Cancel();
            }
        }

    }
}
