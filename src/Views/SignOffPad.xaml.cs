using System;
using System.IO;
using System.Linq;
using SignaturePad.Forms;
using TelviRa.Helper;
using TelviRa.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviRa.Views
{
    /// <summary>
    /// The end-of-match signature of one captain or official. OK with strokes stores the signature
    /// image in the match folder and its file name in the signer's end_signoff; OK on an empty pad
    /// clears end_signoff; Cancel changes nothing. The signer is handed back in Player_Result or
    /// Official_Result.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignOffPad : ContentPage
    {
        public PlayerModel Player_Result;
        public OfficialModel Official_Result;

        public SignOffPad(PlayerModel p)
        {
            InitializeComponent();
            Player_Result = p;
            lblName.Text = p.last_name + " " + p.first_name + " (Captain)";
        }

        public SignOffPad(OfficialModel o)
        {
            InitializeComponent();
            Official_Result = o;
            lblName.Text = o.ToString();
        }

        void cmdCancel_Clicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        async void cmdOK_Clicked(object sender, EventArgs e)
        {
            string id = Player_Result != null ? Player_Result.id : Official_Result.id;
            string end_signoff = "";
            if (signature.Points.Count() > 0)
            {
                end_signoff = "end_signoff_" + id + "." + Variables.ENC_IMG_EXTENSION;
                string basepath = Variables.gm.GetBasePath(Variables.gm.current_match.match_information.File_Match_Number, true);
                using (Stream stream = await signature.GetImageStreamAsync(SignatureImageFormat.Png))
                {
                    Tools.SaveStreamToFile(Path.Combine(basepath, end_signoff), stream, false);
                }
            }
            if (Player_Result != null)
                Player_Result.end_signoff = end_signoff;
            else
                Official_Result.end_signoff = end_signoff;
            Variables.gm.current_match.Save();
            await Navigation.PopModalAsync();
        }
    }
}
