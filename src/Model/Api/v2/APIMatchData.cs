/*
 * Calls the TelviRa REST service to list and download uploads, send match archives and live
 * scores, and read match data, player images and app versions. Each request method creates a new
 * HttpClient per call, and every one except UploadTest sends Basic credentials from the base class
 * plus an x-environment header naming the target environment. Each URL is BaseUrl plus a fixed
 * path, and a success status must come back before the JSON body is parsed with Json.NET. Most
 * read methods report failures to App Center Crashes and return null; the parameterless
 * GetMatchData rethrows instead, and the upload methods rethrow new exceptions carrying only the
 * message. BaseUrl, UserName and Password must be set before any call, through the three-argument
 * constructor or the inherited setters.
 */
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using TelviRa.Model.Api.v2.Model.MatchData;
using Xamarin.Forms;

namespace TelviRa.Model.Api.v2
{
    /// <summary>
    /// Adds no fields of its own; every method reads the inherited BaseUrl, UserName and Password
    /// at call time, so changing them affects the next request only.
    /// </summary>
    public class APIMatchData : TelviRaAPI
    {
        /// <summary>
        /// Runs the base parameterless constructor first and then assigns the inherited properties
        /// itself, giving the same state as TelviRaAPI's three-argument constructor.
        /// </summary>
        public APIMatchData(string BaseUrl, string UserName, string Password)
        {
            this.BaseUrl = BaseUrl;
            this.UserName = UserName;
            this.Password = Password;
        }

        /// <summary>
        /// Leaves BaseUrl, UserName and Password null, so they must be assigned before any request,
        /// because GetCredentials and every URL join read them directly.
        /// </summary>
        public APIMatchData()
        {

        }

        /// <summary>
        /// Writes the body of upload id to file, replacing any existing file; on a failure the file
        /// is deleted, so the caller finds no file rather than a partial or earlier one.
        /// </summary>
        public async Task Download(string file, int id,string match_no, string env)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Authorization = GetCredentials();
                    // env goes out as the x-environment header; pass the same value to every
                    // method that should work against one environment.
                    client.DefaultRequestHeaders.Add("x-environment",env);
                    
                    // BaseUrl is joined by plain concatenation, so it must end in a slash: a base
                    // ending in "v2/" with id 7 requests "v2/uploads/7".
                    var response = await client.GetAsync(this.BaseUrl + "uploads/" + id);

                    // A non-success status throws here, before the file is opened, so no error
                    // body is ever written to the file; the catch below still deletes any existing
                    // file at that path.
                    response.EnsureSuccessStatusCode();

                    // FileMode.Create truncates an existing file, and FileShare.None keeps other
                    // handles out during the copy. If the copy fails, the using block closes the
                    // stream before control reaches the catch, so File.Delete is not blocked by
                    // this method's own handle.
                    using (var fileStream = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        await response.Content.CopyToAsync(fileStream);
                    }

                }
            }
            catch (HttpRequestException httpRequestException)
            {
                // HttpRequestException covers failed statuses and transport errors, and the
                // general catch covers file-system and other errors; both report the error and
                // remove the file.
                Crashes.TrackError(httpRequestException);
                File.Delete(file);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                File.Delete(file);
            }
        }

        /// <summary>
        /// Lists uploads for the given environment straight into a List of item, not the responce
        /// wrapper. An empty JSON array gives an empty list, while any failure or a JSON null body
        /// gives null, so callers must check for null before iterating.
        /// </summary>
        public async Task<List<TelviRa.Model.Api.v2.Model.Uploads.item>> uploads(string env)
        {
            List<TelviRa.Model.Api.v2.Model.Uploads.item> myData = null;

            try
            {
                using (var client = new HttpClient())
                {
                    //setup the client
                    client.DefaultRequestHeaders.Authorization = GetCredentials();
                    client.DefaultRequestHeaders.Add("x-environment", env);

                    
                    //connect to the REST service
                    HttpResponseMessage response = await client.GetAsync(BaseUrl + "uploads");

                    //check it was ok
                    response.EnsureSuccessStatusCode();

                    //read it back as a string
                    string json = await response.Content.ReadAsStringAsync();

                    //make the data back into real object again (using JSON.Net)
                    myData = JsonConvert.DeserializeObject<List<TelviRa.Model.Api.v2.Model.Uploads.item>>(json);
                }
            }
            catch (HttpRequestException httpRequestException)
            {
                // Failures are reported to App Center Crashes and become a null result instead of
                // reaching the caller.
                Crashes.TrackError(httpRequestException);
                // Handle exception.
                myData = null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                myData = null;
            }

            return myData;
        }

        /// <summary>
        /// Posts match_no as a single multipart field to preupload.json and returns the body parsed
        /// as one JSON string value, or null for an empty body. Unlike the read methods, failures
        /// are tagged with a stage, reported and then thrown to the caller.
        /// </summary>
        public async Task<string> PreUploadMatch(string match_no, string env)
        {
            try
            {
                string jsonData = "";
                string results = null;
                System.Net.Http.MultipartFormDataContent form = new System.Net.Http.MultipartFormDataContent();

                var match_no_ = new StringContent(match_no);

                form.Add(match_no_, "match_no");

                using (var client = new HttpClient())
                {
                    // The TimeOut setting is read as whole minutes and defaults to "10" when
                    // unset: a stored "3" allows three minutes. A non-integer value makes
                    // Int32.Parse throw inside the try, so it ends in the general catch.
                    client.Timeout = TimeSpan.FromMinutes(Int32.Parse(Plugin.Settings.CrossSettings.Current.GetValueOrDefault("TimeOut", "10")));

                    //setup the client
                    client.DefaultRequestHeaders.Authorization = GetCredentials();
                    client.DefaultRequestHeaders.Add("x-environment", env);

                    HttpResponseMessage response = await client.PostAsync(new Uri(BaseUrl + "uploads/preupload.json"), form);

                    jsonData = response.Content.ReadAsStringAsync().Result;
                    //check it was ok
                    response.EnsureSuccessStatusCode();

                    //read it back as a string
                    jsonData = response.Content.ReadAsStringAsync().Result;
                    //make the data back into real object again (using JSON.Net)

                    if (!string.IsNullOrEmpty(jsonData))
                    {
                        // DeserializeObject<string> expects a JSON string literal: a body of
                        // "abc", including its quotes, yields abc. An object or array body throws,
                        // which the general catch reports and rethrows.
                        results = JsonConvert.DeserializeObject<string>(jsonData);
                    }
                }
                form = null;
                return results;
            }
            catch (HttpRequestException httpRequestException)
            {
                // The stage tag labels the kind of failure in the crash report. The exception
                // thrown on is a new one holding only the original message, so callers see neither
                // the inner exception nor the original stack.
                Dictionary<string, string> hash = new Dictionary<string, string>();
                hash.Add("stage", "HttpRequestException:");
                Crashes.TrackError(httpRequestException, hash);
                throw new HttpRequestException(httpRequestException.Message);
            }
            catch (TaskCanceledException taskCanceledException)
            {
                // An HttpClient timeout surfaces as TaskCanceledException. The canceled tag
                // records whether that exception's token reported cancellation, and the rethrow
                // again keeps only the message.
                Dictionary<string, string> hash = new Dictionary<string, string>();
                hash.Add("stage", "TaskCanceledException:");
                hash.Add("canceled", taskCanceledException.CancellationToken.IsCancellationRequested.ToString());
                Crashes.TrackError(taskCanceledException, hash);
                throw new TaskCanceledException(taskCanceledException.Message);
            }
            catch (Exception ex)
            {
                // Handle exception.
                Dictionary<string, string> hash = new Dictionary<string, string>();
                hash.Add("stage", "TaskCanceledException");
                Crashes.TrackError(ex, hash);
                // Any other failure, such as a settings parse error or a JSON error, is rethrown
                // as a plain Exception with the same message, so its original type is hidden from
                // callers.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Sends a zip archive together with its upload type and match number as one multipart
        /// form, and returns the parsed UploadResult, or null for an empty body. Failures are
        /// tagged, reported and rethrown in the same way as in PreUploadMatch.
        /// </summary>
        public async Task<TelviRa.Model.Api.v2.Model.UploadResult.Result> UploadMatch(string file, string uploadType, string match_no, string env)
        {
            try
            {
                string jsonData = "";
                TelviRa.Model.Api.v2.Model.UploadResult.Result results = null;
                System.Net.Http.MultipartFormDataContent form = new System.Net.Http.MultipartFormDataContent();

                // The whole archive is loaded into memory before sending. A missing or locked file
                // throws here, inside the try, so it is reported through the general catch and
                // rethrown as a plain Exception.
                var fileContent = new ByteArrayContent(File.ReadAllBytes(file));
                fileContent.Headers.ContentType = MediaTypeHeaderValue.Parse("application/zip");
                var bodyType = new StringContent(uploadType);
                var match_no_ = new StringContent(match_no);
                form.Add(bodyType, "uploadtype");
                form.Add(match_no_, "match_no");
                // The server always receives the part as data.zip with type application/zip,
                // whatever the local file is named, alongside the uploadtype and match_no fields.
                form.Add(fileContent, "file", "data.zip");

                using (var client = new HttpClient())
                {
                    // Uses the same TimeOut setting in minutes as PreUploadMatch; if a large
                    // archive does not finish in that time, HttpClient raises
                    // TaskCanceledException.
                    client.Timeout = TimeSpan.FromMinutes(Int32.Parse(Plugin.Settings.CrossSettings.Current.GetValueOrDefault("TimeOut", "10")));

                    //setup the client
                    client.DefaultRequestHeaders.Authorization = GetCredentials();
                    client.DefaultRequestHeaders.Add("x-environment", env);

                    HttpResponseMessage response = await client.PostAsync(new Uri(BaseUrl + "Uploads"), form);

                    jsonData = response.Content.ReadAsStringAsync().Result;
                    //check it was ok
                    response.EnsureSuccessStatusCode();

                    //read it back as a string
                    jsonData = response.Content.ReadAsStringAsync().Result;
                    //make the data back into real object again (using JSON.Net)

                    if (!string.IsNullOrEmpty(jsonData))
                    {
                        // A success status with an empty body leaves results null, so callers get
                        // null rather than an exception in that case.
                        results = JsonConvert.DeserializeObject<TelviRa.Model.Api.v2.Model.UploadResult.Result>(jsonData);
                    }
                }
                return results;
            }
            catch (HttpRequestException httpRequestException)
            {
                // These three catches match those in PreUploadMatch, stage tags included.
                Dictionary<string, string> hash = new Dictionary<string, string>();
                hash.Add("stage", "HttpRequestException:");
                Crashes.TrackError(httpRequestException, hash);
                throw new HttpRequestException(httpRequestException.Message);
            }
            catch (TaskCanceledException taskCanceledException)
            {
                Dictionary<string, string> hash = new Dictionary<string, string>();
                hash.Add("stage", "TaskCanceledException:");
                hash.Add("canceled", taskCanceledException.CancellationToken.IsCancellationRequested.ToString());
                Crashes.TrackError(taskCanceledException, hash);
                throw new TaskCanceledException(taskCanceledException.Message);
            }
            catch (Exception ex)
            {
                // Handle exception.
                Dictionary<string, string> hash = new Dictionary<string, string>();
                hash.Add("stage", "TaskCanceledException");
                Crashes.TrackError(ex, hash);
                throw new Exception(ex.Message);

            }
        }

        /// <summary>
        /// Reports only whether any network interface is up, not whether BaseUrl can be reached.
        /// </summary>
        private bool CheckInetConnection()
        {
            if (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Serializes any object to JSON and posts it as the body of match/updateMatch.json, with
        /// credentials and the environment header.
        /// </summary>
        public async Task<TelviRa.Model.Api.v2.Model.Uploads.SimpleResponce> UploadLiveScore(Object obj, string env)
        {
            // Returns null without any request when no network connection is reported, and nothing
            // is sent to Crashes in that case.
            if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
            {
                return null;
            }

            try
            {
                string jsonData = "";
                TelviRa.Model.Api.v2.Model.Uploads.SimpleResponce results = null;
                MultipartFormDataContent form = new MultipartFormDataContent();

                using (var client = new HttpClient())
                {
                    //setup the client
                    client.DefaultRequestHeaders.Authorization = GetCredentials();
                    client.DefaultRequestHeaders.Add("x-environment", env);

                    // SerializeObject uses the runtime type of obj, so every public property of
                    // the object passed in is sent, as UTF-8 with an application/json content
                    // type.
                    StringContent sc = new StringContent(JsonConvert.SerializeObject(obj).ToString(), Encoding.UTF8, "application/json");

                    HttpResponseMessage response = await client.PostAsync(new Uri(BaseUrl + "match/updateMatch.json"), sc);

                    //check it was ok
                    response.EnsureSuccessStatusCode();

                    //read it back as a string
                    jsonData = response.Content.ReadAsStringAsync().Result;


                }
                return results;
            }
            catch (HttpRequestException httpRequestException)
            {
                // Unlike the other uploads, failures here are not reported to Crashes; they are
                // rethrown as new exceptions carrying only the message.
                throw new HttpRequestException(httpRequestException.Message);
            }
            catch (Exception ex)
            {
                // Handle exception.
                throw new Exception(ex.Message);

            }
        }


        /// <summary>
        /// Posts a zip file to Uploads/test without credentials or an x-environment header, using
        /// the same TimeOut setting in minutes, and returns the parsed SimpleResponce, or null for
        /// an empty body.
        /// </summary>
        public async Task<TelviRa.Model.Api.v2.Model.Uploads.SimpleResponce> UploadTest(string file)
        {
            try
            {
                string jsonData = "";
                TelviRa.Model.Api.v2.Model.Uploads.SimpleResponce results = null;
                System.Net.Http.MultipartFormDataContent form = new System.Net.Http.MultipartFormDataContent();

                var fileContent = new ByteArrayContent(File.ReadAllBytes(file));
                fileContent.Headers.ContentType = MediaTypeHeaderValue.Parse("application/zip");
                form.Add(fileContent, "file", "data.zip");

                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromMinutes(Int32.Parse(Plugin.Settings.CrossSettings.Current.GetValueOrDefault("TimeOut", "10")));

                    HttpResponseMessage response = await client.PostAsync(new Uri(BaseUrl + "Uploads/test"), form);

                    //check it was ok
                    response.EnsureSuccessStatusCode();

                    //read it back as a string
                    jsonData = response.Content.ReadAsStringAsync().Result;
                    //make the data back into real object again (using JSON.Net)

                    if (!string.IsNullOrEmpty(jsonData))
                    {
                        results = JsonConvert.DeserializeObject<TelviRa.Model.Api.v2.Model.Uploads.SimpleResponce>(jsonData);
                    }
                }
                return results;
            }
            catch (HttpRequestException httpRequestException)
            {
                // Failures are reported without stage tags and then rethrown. With no
                // TaskCanceledException catch here, a timeout falls to the general catch and
                // reaches the caller as a plain Exception.
                Crashes.TrackError(httpRequestException);
                throw new HttpRequestException(httpRequestException.Message);
            }
            catch (Exception ex)
            {
                // Handle exception.
                Crashes.TrackError(ex);
                throw new Exception(ex.Message);

            }
        }

        /// <summary>
        /// Fetches one match by its id for the given environment. Any failure returns null, so a
        /// null result does not tell a network error apart from a JSON null body.
        /// </summary>
        public async Task<TelviRa.Model.Api.v2.Model.MatchData.match> GetMatchData(string matchid,string env)
        {
            TelviRa.Model.Api.v2.Model.MatchData.match myData = null;

            try
            {
                using (var client = new HttpClient())
                {
                    //setup the client
                    client.DefaultRequestHeaders.Authorization = GetCredentials();
                    client.DefaultRequestHeaders.Add("x-environment", env);

                    //connect to the REST service
                    HttpResponseMessage response = await client.GetAsync(BaseUrl + "match/" + matchid);

                    //check it was ok
                    response.EnsureSuccessStatusCode();

                    //read it back as a string
                    string json = await response.Content.ReadAsStringAsync();

                    //make the data back into real object again (using JSON.Net)
                    myData = JsonConvert.DeserializeObject<TelviRa.Model.Api.v2.Model.MatchData.match>(json);
                }
            }
            catch (HttpRequestException httpRequestException)
            {
                Crashes.TrackError(httpRequestException);
                // Handle exception.
                myData = null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                myData = null;
            }

            return myData;
        }

        /// <summary>
        /// member_id is added to the query string as is, so it must already be URL-safe; any
        /// failure or a JSON null body returns null.
        /// </summary>
        public async Task<TelviRa.Model.Api.v2.Model.MatchData.players> GetPicture(string member_id, string env)
        {
            TelviRa.Model.Api.v2.Model.MatchData.players myData = null;

            try
            {
                using (var client = new HttpClient())
                {
                    //setup the client
                    client.DefaultRequestHeaders.Authorization = GetCredentials();
                    client.DefaultRequestHeaders.Add("x-environment", env);

                    //connect to the REST service
                    HttpResponseMessage response = await client.GetAsync(BaseUrl + "match/getimage.json?id=" + member_id);

                    //check it was ok
                    response.EnsureSuccessStatusCode();

                    //read it back as a string
                    string json = await response.Content.ReadAsStringAsync();

                    //make the data back into real object again (using JSON.Net)
                    myData = JsonConvert.DeserializeObject<TelviRa.Model.Api.v2.Model.MatchData.players>(json);
                }
            }
            catch (HttpRequestException httpRequestException)
            {
                Crashes.TrackError(httpRequestException);
                // Handle exception.
                myData = null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                myData = null;
            }

            return myData;
        }

        /// <summary>
        /// This overload takes no id and reads the match list as Match.response. Unlike the other
        /// reads, it rethrows with throw; after reporting, which keeps the original stack, so
        /// callers must handle the failures themselves.
        /// </summary>
        public async Task<TelviRa.Model.Api.v2.Model.Match.response> GetMatchData(string env)
        {
            TelviRa.Model.Api.v2.Model.Match.response myData = null;

            try
            {
                using (var client = new HttpClient())
                {
                    //setup the client
                    client.DefaultRequestHeaders.Authorization = GetCredentials();
                    client.DefaultRequestHeaders.Add("x-environment", env);

                    //connect to the REST service
                    HttpResponseMessage response = await client.GetAsync(BaseUrl + "match");

                    string json = await response.Content.ReadAsStringAsync();
                    //check it was ok
                    response.EnsureSuccessStatusCode();

                    string mystring=await response.Content.ReadAsStringAsync();

                    //make the data back into real object again (using JSON.Net)
                    myData = JsonConvert.DeserializeObject<TelviRa.Model.Api.v2.Model.Match.response>(mystring);
                }
            }
            catch (HttpRequestException httpRequestException)
            {
                Crashes.TrackError(httpRequestException);
                // Handle exception.
                throw;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                throw;
            }

            // Reached only on success, because both catches rethrow; myData is null here only when
            // the body is JSON null.
            return myData;
        }

        /// <summary>
        /// Reads the app version list from mobileapp/indexv2 as a JSON array of Version_Data; any
        /// failure returns null.
        /// </summary>
        public async Task<List<TelviRa.Model.Api.v2.Model.Version.Version_Data>> GetVersion(string env)
        {
            List<TelviRa.Model.Api.v2.Model.Version.Version_Data> myData = null;

            try
            {
                using (var client = new HttpClient())
                {
                    //setup the client
                    client.DefaultRequestHeaders.Authorization = GetCredentials();
                    client.DefaultRequestHeaders.Add("x-environment", env);

                    //connect to the REST service
                    HttpResponseMessage response = await client.GetAsync(BaseUrl + "mobileapp/indexv2"); ;

                    //check it was ok
                    response.EnsureSuccessStatusCode();

                    //read it back as a string
                    string json = await response.Content.ReadAsStringAsync();

                    //make the data back into real object again (using JSON.Net)
                    myData = JsonConvert.DeserializeObject<List<TelviRa.Model.Api.v2.Model.Version.Version_Data>>(json);
                }
            }
            catch (HttpRequestException httpRequestException)
            {
                Crashes.TrackError(httpRequestException);
                // Handle exception.
                myData = null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                myData = null;
            }

            return myData;
        }
    }
}
