using System.IO;

namespace TelviRa.Helper
{
    public static class File_Helper
    {
        /// <summary>
        /// Folder under the app's local storage that holds the match folders; created when missing.
        /// </summary>
        public static string LocalMatchStorageDirectoryPath()
        {
            string path = Path.Combine(Variables.Get_SpecialFolder(), "volley", Variables.MAIN_APP_VERSION.ToString(), Variables.Live_Test);
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
