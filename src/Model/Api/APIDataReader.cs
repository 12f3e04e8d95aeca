/*
 * Fetches team and upload listings from a remote service as XML and turns them into observable
 * model collections, and downloads one match archive to a local zip file. Each listing call sends
 * a context query with the stored credentials, then parses the reply with external resolution
 * turned off and copies chosen child elements into plain model objects. Any exception while
 * parsing is reported to App Center, and items parsed before it are still returned. The download
 * method picks the newer match-data client or the older service call by a global switch, then
 * reports success only by whether the file exists.
 */
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Xml;
using TelviRa.Helper;
using TelviRa.Model.Api.v2;

namespace TelviRa.Model.Api
{
    public class APIDataReader
    {
        /// <summary>
        /// Shared client for every call in this class; replacing it changes where all later
        /// requests go.
        /// </summary>
        public VolleyDataSoapCall api  { get; set; }

        public APIDataReader()
        {
            api = new VolleyDataSoapCall();
        }
        public async Task<ObservableCollection<APITeamModel>> Get_TeamsAsync()
        {
            ObservableCollection<APITeamModel> team_list = new ObservableCollection<APITeamModel>();
            if (Tools.NetworkAvailable())
            {
                string data;
                data = await api.GetApiData("context=teams", Variables.email, Variables.password);
                // An empty reply, like no network, leaves the list empty rather than raising.
                if (data != "")
                {
                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        // With no resolver, LoadXml does not fetch external DTDs or entities named
                        // in the reply.
                        doc.XmlResolver = null;
                        doc.LoadXml(data);
                        XmlNodeList teams = doc.GetElementsByTagName("team");
                        for (int i = 0; i < teams.Count; i++)
                        {
                            APITeamModel team = new APITeamModel();
                            XmlNode node = teams[i];
                            // A team element missing either child makes the indexer return null
                            // and the access throws, which the catch below reports; teams added
                            // before it are kept.
                            team.id = Tools.ToInt(node["team_id"].InnerText);
                            team.name = node["team_name"].InnerText;
                            team_list.Add(team);
                        }
                    }
                    catch (Exception ex)
                    {
                        Crashes.TrackError(ex);
                    }
                }
            }
            return team_list;
        }

        public async Task<ObservableCollection<APIDownloadItemModel>> Get_Downloads()
        {
            ObservableCollection<APIDownloadItemModel> download_list = new ObservableCollection<APIDownloadItemModel>();
            string data;
            data = await api.GetApiData("context=uploads", Variables.email, Variables.password, false);
            if (data != "")
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(data);
                    XmlNodeList downloads = doc.GetElementsByTagName("downloads");
                    for (int i = 0; i < downloads.Count; i++)
                    {
                        APIDownloadItemModel download = new APIDownloadItemModel();
                        XmlNode node = downloads[i];

                        download.id = Tools.ToInt(node["id"].InnerText);
                        download.filename = node["filename"].InnerText;
                        download.uploadtype = node["uploadtype"].InnerText;
                        // DateTime.Parse uses the current culture, so the reply's date format must
                        // match it; otherwise this item and every later one are dropped, because
                        // the catch is outside the loop.
                        download.created_date = DateTime.Parse(node["created_date"].InnerText);
                        download.match_no = node["match_no"].InnerText;
                        
                        download_list.Add(download);
                    }
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            }
            return download_list;
        }


        public async Task<string> Get_Download(int id, string match_no)
        {
            string savepath = Variables.gm.GetBasePath("");
            // Slashes in the match number would act as folder separators, so they are swapped; a
            // match number of "12/3" is saved as "12-3.zip" under the base path.
            savepath = Path.Combine(savepath, match_no.Replace("/", "-") + ".zip");
            if (Variables.use_new_download_interface)
            {
                APIMatchData dd = new APIMatchData(Variables.api_v2_url, Variables.email, Variables.password);
                await dd.Download(savepath, id, match_no, Variables.Live_Test);
            }
            else
            {
                await api.GetAPiDownload("context=download&id=" + id, savepath, Variables.email, Variables.password, false);
            }
            // Either branch is awaited before this check; an empty string tells the caller no file
            // is at the path.
            if (File.Exists(savepath))
            {
                return savepath;
            }
            else
            {
                return "";
            }
        }


    }

    /// <summary>
    /// One entry of the uploads listing, filled property by property from a downloads element.
    /// </summary>
    public class APIDownloadItemModel
    {
        public int id { get; set; }
        public string filename { get; set; }
        public string uploadtype { get; set; }
        public DateTime created_date { get; set; }
        public string match_no { get; set; }


    }

    public class APITeamModel
    {
        public int id { get; set; }
        public string name { get; set; }

        public APITeamModel()
        {

        }

        public APITeamModel(int id, string name)
        {
            this.id = id;
            this.name = name;
        }
    }
}
