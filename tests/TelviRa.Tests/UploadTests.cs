using System;
using System.IO;
using System.Linq;
using System.Threading;
using TelviRa.Model;
using TelviRa.Model.Api;
using TelviRa.Model.Interface;
using TelviRa.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace TelviRa.Tests
{
    /// <summary>
    /// Upload a match (UploadForm), list, download and restore it, delete local matches and
    /// restore a backup zip (UploadManager's view model), against stubs/Server.
    /// </summary>
    [Collection("App")]
    public class UploadTests : IClassFixture<ServerFixture>
    {
        readonly AppFixture app;

        public UploadTests(AppFixture app, ServerFixture server)
        {
            this.app = app;
            app.Home();
            server.Point();
            Variables.BUTTON_WAIT = 0;
        }

        static void Saved(string no, bool started, bool complete, bool signoff = false)
        {
            new MatchModel { match_no = no, match_stared = started, match_completed = complete, match_signoff_complete = signoff }.Save();
        }

        static MatchModelFileInfo Listed(UploadInterfaceModel upm, string no)
        {
            upm.Get_Local_Match_Data();
            SpinWait.SpinUntil(() => !upm.is_busy1, 10000);
            return upm.local_files.SingleOrDefault(f => f.match_no == no);
        }

        /// <summary>Presses Upload Match on the match's UploadForm and answers the alert it ends with.</summary>
        string Upload(string no, string pin)
        {
            (Variables.signed_in, Variables.email, Variables.password) = (true, "clubsec", pin);
            var page = new UploadForm(no);
            app.Run(() => app.App.MainPage.Navigation.PushModalAsync(page));
            page.FindByName<Button>("cmdUpLoadMatch").SendClicked();
            Assert.True(AppFixture.Loop.RunUntil(() => AndroidHost.PendingDialogs.Count > 0, TimeSpan.FromSeconds(20)));
            var d = AndroidHost.PendingDialogs[0];
            d.Alert.SetResult(true);
            app.Pump();
            return d.Title + ": " + d.Alert.Message;
        }

        [Fact]
        public void Signed_off_match_is_uploaded_listed_downloaded_and_restored()
        {
            Saved("HPA-901", true, true, signoff: true);
            string xml = Path.Combine(Variables.gm.GetBasePath("HPA-901"), "HPA-901.xml");
            var upm = new UploadInterfaceModel(Variables.gm.current_match);

            // A wrong PIN: the server refuses and the match stays not uploaded.
            Assert.StartsWith("Fail: ", Upload("HPA-901", "0000"));
            Assert.False(Listed(upm, "HPA-901").match_uploaded);
            app.Home();
            Assert.Equal("OK: Upload Complete", Upload("HPA-901", "1234"));
            Assert.True(Listed(upm, "HPA-901").match_uploaded);
            Assert.True(Signed(xml)); // a signed-off match stays signed once marked uploaded

            // Uploaded, it may go (and leaves the list at once); then it comes back from the server.
            upm.Delete("HPA-901");
            Assert.DoesNotContain(upm.local_files, f => f.match_no == "HPA-901");
            Assert.Null(Listed(upm, "HPA-901"));
            upm.Get_Remote_Match_Data();
            var item = upm.remote_files.Single(f => f.match_no == "HPA-901");
            Assert.Equal("match", item.uploadtype);
            string zip = app.Run(() => new APIDataReader().Get_Download(item.id, item.match_no));
            Variables.gm.UnzipFileAsync(zip, Variables.gm.GetBasePath(item.match_no, true), "").Wait();
            Assert.True(Listed(upm, "HPA-901").match_signoff);
            Assert.True(Signed(xml));

            // A failed download (wrong PIN) gives no zip, not the one the download before left, on
            // either interface.
            try
            {
                foreach (bool v2 in new[] { true, false })
                {
                    Variables.use_new_download_interface = v2;
                    Variables.password = "1234";
                    Assert.Equal(zip, app.Run(() => new APIDataReader().Get_Download(item.id, item.match_no)));
                    Variables.password = "0000";
                    Assert.Equal("", app.Run(() => new APIDataReader().Get_Download(item.id, item.match_no)));
                }
            }
            finally { Variables.use_new_download_interface = true; }
        }

        static bool Signed(string path)
        {
            var doc = new System.Xml.XmlDocument { PreserveWhitespace = true };
            doc.Load(path);
            var signed = new System.Security.Cryptography.Xml.SignedXml(doc);
            signed.LoadXml((System.Xml.XmlElement)doc.GetElementsByTagName("Signature", System.Security.Cryptography.Xml.SignedXml.XmlDsigNamespaceUrl)[0]);
            return signed.CheckSignature();
        }

        [Fact]
        public void Complete_match_is_kept_until_uploaded_and_backups_open_with_the_zip_password()
        {
            Saved("HPA-902", true, true);
            Saved("HPA-903", true, false);
            var upm = new UploadInterfaceModel(Variables.gm.current_match);
            upm.Delete("HPA-902");
            upm.Delete("HPA-903");
            Assert.NotNull(Listed(upm, "HPA-902"));
            Assert.Null(Listed(upm, "HPA-903"));

            // A backup zip in the default backup folder (relative: in the phone's data folder) is listed
            // and opens with Variables.zip_password only.
            string backup = Path.Combine(AndroidHost.DataFolder, "storage", "extSdCard", "Live", "backup_HPA-902.zip");
            Directory.CreateDirectory(Path.GetDirectoryName(backup));
            GameManager.Zip(backup, Variables.gm.GetBasePath("HPA-902"), false, true);
            Directory.Delete(Variables.gm.GetBasePath("HPA-902"), true);
            Assert.True(upm.SDCard_Exists());
            upm.Get_SDCard_Match_Data();
            var item = Assert.Single(upm.sd_card);
            Assert.Equal("backup_HPA-902.zip", item.file);
            Assert.ThrowsAny<Exception>(() => Variables.gm.UnzipFileAsync(item.path, Variables.gm.GetBasePath("HPA-902"), "").Wait());
            Variables.gm.UnzipFileAsync(item.path, Variables.gm.GetBasePath("HPA-902"), Variables.zip_password).Wait();
            Assert.NotNull(Listed(upm, "HPA-902"));
        }
    }
}
