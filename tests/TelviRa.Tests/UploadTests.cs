using System;
using System.IO;
using System.Linq;
using System.Threading;
using Plugin.Settings;
using TelviRa;
using TelviRa.Model;
using TelviRa.Model.Api;
using TelviRa.Model.Interface;
using Xunit;

namespace TelviRa.Tests
{
    /// <summary>
    /// Upload, restore and delete of local matches (issue 11): UploadManager's view model, GameManager and
    /// the API readers against the server replacement.
    /// </summary>
    public class UploadTests : IClassFixture<ServerFixture>, IDisposable
    {
        readonly ServerFixture server;
        readonly string data = Directory.CreateTempSubdirectory("telvira-upload-").FullName;

        public UploadTests(ServerFixture server)
        {
            this.server = server;
            PCLStorage.FileSystem.RootPath = Path.Combine(data, "files");
            CrossSettings.FilePath = Path.Combine(data, "settings.json");
            server.Point();
        }

        public void Dispose()
        {
            PCLStorage.FileSystem.RootPath = null;
            CrossSettings.FilePath = null;
            Directory.Delete(data, true);
        }

        static MatchModel Saved(string no, bool started, bool complete, bool signoff = false)
        {
            var m = new MatchModel { match_no = no, match_stared = started, match_completed = complete, match_signoff_complete = signoff };
            m.Save();
            return m;
        }

        static MatchModelFileInfo Listed(UploadInterfaceModel upm, string no)
        {
            upm.Get_Local_Match_Data();
            SpinWait.SpinUntil(() => !upm.is_busy1, 5000);
            return upm.local_files.SingleOrDefault(f => f.match_no == no);
        }

        [Fact]
        public void SignedOffMatchIsUploadedListedDownloadedAndRestored()
        {
            Saved("HPA-901", true, true, signoff: true);
            var upm = new UploadInterfaceModel(Variables.gm.current_match);

            // A wrong PIN: the server refuses and the match stays not uploaded.
            Assert.ThrowsAny<Exception>(() => GameManager.UploadFile("HPA-901", "match", "clubsec", "0000", "Live").GetAwaiter().GetResult());
            Assert.False(Listed(upm, "HPA-901").match_uploaded);

            Assert.True(GameManager.UploadFile("HPA-901", "match", "clubsec", "1234", "Live").Result);
            Assert.True(Listed(upm, "HPA-901").match_uploaded);

            // Uploaded, it may go; then it comes back from the server.
            upm.Delete("HPA-901");
            Assert.Null(Listed(upm, "HPA-901"));
            Variables.email = "clubsec";
            Variables.password = "1234";
            upm.Get_Remote_Match_Data();
            var item = upm.remote_files.Single(f => f.match_no == "HPA-901");
            Assert.Equal("match", item.uploadtype);

            string zip = new APIDataReader().Get_Download(item.id, item.match_no).Result;
            Variables.gm.UnzipFileAsync(zip, Variables.gm.GetBasePath(item.match_no, true), "").Wait();
            Assert.True(Listed(upm, "HPA-901").match_signoff);
        }

        [Fact]
        public void CompleteMatchIsKeptUntilUploadedAndBackupsAreRestoredWithThePassword()
        {
            Saved("HPA-902", true, true);
            Saved("HPA-903", true, false);
            var upm = new UploadInterfaceModel(Variables.gm.current_match);
            upm.Delete("HPA-902");
            upm.Delete("HPA-903");
            Assert.NotNull(Listed(upm, "HPA-902"));
            Assert.Null(Listed(upm, "HPA-903"));

            // A backup zip in the backup folder is listed and opens with Variables.zip_password.
            Variables.BackupPath = Path.Combine(data, "sdcard");
            string backup = Path.Combine(Variables.BackupPath, "Live", "backup_HPA-902.zip");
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
