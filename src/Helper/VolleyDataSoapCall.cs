/*
 * Sends HTTP requests to two remote services: a SOAP getPouleData request, and an API rooted at
 * Variables.api_url for login, registration, data fetches, file download and upload. Each call
 * builds and disposes its own HttpClient, and authenticated calls send email:password as an HTTP
 * Basic header. Failures are caught inside and become null, an empty string, -1 or a deleted file
 * instead of exceptions, and most are reported with Crashes.TrackError first. Status codes are
 * checked only where EnsureSuccessStatusCode is called, so the other calls return whatever body
 * the server sent.
 */
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using TelviRa.Model;

namespace TelviRa.Helper
{
public class VolleyDataSoapCall
 {
    /// <summary>
    /// Wraps the poule value in a SOAP envelope, escaping XML special characters so that A&amp;B
    /// goes out as A&amp;amp;B, and returns the raw response body without parsing it; any exception
    /// is tracked and gives null.
    /// </summary>
    public async Task<string> GetData(string poule)
    {
        string postData = @"<soapenv:Envelope xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/"" xmlns:urn=""urn:volleyvvb"">
               <soapenv:Header/>
               <soapenv:Body>
                  <urn:getPouleData soapenv:encodingStyle=""http://schemas.xmlsoap.org/soap/encoding/"">
                     <urn:poule>"+ System.Security.SecurityElement.Escape(poule.ToString()) + @"</urn:poule></urn:getPouleData></soapenv:Body></soapenv:Envelope>";
        try
        {
            HttpResponseMessage response = await PostXmlRequest("http://livescore.example/services/livescore/esheet.php",
           postData);
            
           var result = await response.Content.ReadAsStringAsync();
           
            return result;
        }
        catch (Exception ex)
        {
            Crashes.TrackError(ex);
            return null;
        }


    }
    /// <summary>
    /// Posts the text as UTF-8 text/xml. PostAsync buffers the body by default, so the caller can
    /// still read the content after this client is disposed.
    /// </summary>
    public static async Task<HttpResponseMessage> PostXmlRequest(string baseUrl, string xmlString)
    {
       
        using (var httpClient = new HttpClient())
        {
            var httpContent = new StringContent(xmlString, Encoding.UTF8, "text/xml");
            var response = await httpClient.PostAsync(baseUrl, httpContent);
            return response;
        }

    }
    /// <summary>
    /// With openapi false the request goes to get.php with a Basic header; with true it goes to
    /// open.php without credentials. The query string carries the request and the POST body is
    /// empty. Encoding.ASCII turns any non-ASCII character of email or password into a question
    /// mark before Base64. Any exception is tracked and gives null.
    /// </summary>
    public async Task<string> GetApiData(String request, string email, string password, bool openapi = false)
    {
        try
        {
            HttpResponseMessage response;
            string responseString = "";
            
            using (HttpClient httpClient = new HttpClient())
            {
                string postData = "";
                byte[] credentialBuffer = null;
                if (!openapi)
                {
                    postData = Variables.api_url + "api/get.php?" + request;
                    credentialBuffer = Encoding.ASCII.GetBytes(email + ":" + password);
                    httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(credentialBuffer));
                }
                else
                {
                    postData = Variables.api_url + "api/open.php?" + request;
                }
                response = await httpClient.PostAsync(new Uri(postData), null);
                responseString = await response.Content.ReadAsStringAsync();
            }
            return responseString;
        }
        catch (Exception ex)
        {
            Crashes.TrackError(ex);
            {
                return null;
            }
        }

    }
    /// <summary>
    /// Being async void, it cannot be awaited, so callers cannot know when keys.xml is written. A
    /// non-success status throws in EnsureSuccessStatusCode and is tracked, leaving any earlier
    /// keys.xml untouched; otherwise the body overwrites keys.xml in the base path.
    /// </summary>
    public async void GetPublicKey()
    {
        try
        {
            HttpResponseMessage response;
            string responseString = "";

            using (HttpClient httpClient = new HttpClient())
            {
                string postData = "";
                postData = Variables.api_url + "/keys/pub_keys.xml";
                response = await httpClient.PostAsync(new Uri(postData), null);
                response.EnsureSuccessStatusCode();
                responseString = await response.Content.ReadAsStringAsync();
            }
            string filepath = Path.Combine(Variables.gm.GetBasePath("", true), "keys.xml");
            System.IO.File.WriteAllText(filepath, responseString, Encoding.Default);
        }
        catch (Exception ex)
        {
            Crashes.TrackError(ex);
        }

    }
    /// <summary>
    /// Sends a GET to get.php with Basic credentials and streams the body into file, overwriting
    /// it. On any failure, a non-success status included, the file is deleted so no partial
    /// download remains. Nothing is rethrown, so callers must check whether the file exists.
    /// </summary>
    public async Task GetAPiDownload(String request, string file, string email, string password, bool openapi = false)
    {
        try
        {
            
            using var httpClient = new HttpClient();
            String postData = Variables.api_url + "api/get.php?" + request;
            byte[] credentialBuffer = null;
            
                credentialBuffer = Encoding.ASCII.GetBytes(email + ":" + password);
                httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(credentialBuffer));
            using HttpResponseMessage response = await httpClient.GetAsync(postData);
            response.EnsureSuccessStatusCode();
            using (var fileStream = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                await response.Content.CopyToAsync(fileStream);
            }

        }
        catch (HttpRequestException httpRequestException)
        {
            Crashes.TrackError(httpRequestException);
            Console.WriteLine(httpRequestException);
            File.Delete(file);
        }
        catch (Exception ex)
        {
            Crashes.TrackError(ex);
            Console.WriteLine(ex);
            File.Delete(file);
        }


    }
    /// <summary>
    /// Reads the whole file into memory and posts it as a multipart form with uploadtype and
    /// matchno fields and a file part named data.zip typed application/zip, sent to
    /// get.php?context=upload with Basic credentials. Returns the server's reply text or, after
    /// tracking the error, null.
    /// </summary>
    public async Task<string> UploadFile(String request, string file, string uploadType, string match_no, string email, string password)
    {
        try
        {
            HttpResponseMessage response;
            string responseString = "";

            var form = new MultipartFormDataContent();
            byte[] content = File.ReadAllBytes(file);
            var fileContent = new ByteArrayContent(content);
            fileContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/zip");
            StringContent _uploadType = new StringContent(uploadType);
            StringContent _match_no = new StringContent(match_no);
            form.Add(_uploadType, "\"uploadtype\"");
            form.Add(_match_no, "\"matchno\"");
            form.Add(fileContent, "file", "data.zip");
            using (var httpClient = new HttpClient())
            {
                string postData = Variables.api_url + "api/get.php?context=upload";
                byte[] credentialBuffer =  Encoding.ASCII.GetBytes(email + ":" + password);
                httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(credentialBuffer));
                response = await httpClient.PostAsync(new Uri(postData), form);
                responseString = response.Content.ReadAsStringAsync().Result;
            }
            return responseString;
        }
        catch (Exception ex)
        {
            Crashes.TrackError(ex);
            return null;
        }

    }
    /// <summary>
    /// Posts the credentials to open.php?context=validate and parses the reply as an int, so a body
    /// of 1 gives 1. A network error or a non-numeric reply throws and becomes -1 without being
    /// tracked, so -1 also stands for any failure.
    /// </summary>
    public async Task<int> Validate_Login(string email, string password)
    {
        try
        {
            HttpResponseMessage response;
            string responseString = "";
            using (HttpClient httpClient = new HttpClient())
            {
                string postData = Variables.api_url + "api/open.php?context=validate";
                byte[] credentialBuffer = Encoding.ASCII.GetBytes(email + ":" + password);
                httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(credentialBuffer));
                response = await httpClient.PostAsync(new Uri(postData), null);
                responseString = response.Content.ReadAsStringAsync().Result;
            }
            
            return Int32.Parse(responseString);
        }
        catch (Exception)
        {
            return -1;
        }

    }
    /// <summary>
    /// Posts the sign-up fields form-encoded to login/register.php and maps the reply by substring,
    /// the first match winning. The account-submitted and data-submitted replies both give the same
    /// activation message, and the existing-email reply is passed through. Any other reply or
    /// exception gives an empty string, so a caller cannot tell a failure from an unrecognised
    /// reply.
    /// </summary>
    public async Task<string> Register(string firstname, string lastname, string emaillogin, string user_password1, string user_password2, int register_team)
    {
        try
        {
            HttpResponseMessage response;
            string responseString = "";
            using (HttpClient httpClient = new HttpClient())
            {
                string postData = Variables.api_url + "login/register.php";
                var nameValueCollection = new FormUrlEncodedContent(new[]
                {
                new KeyValuePair<string, string>("firstname", firstname),
                new KeyValuePair<string, string>("lastname", lastname),
                new KeyValuePair<string, string>("emaillogin", emaillogin),
                new KeyValuePair<string, string>("user_password1", user_password1),
                new KeyValuePair<string, string>("user_password2", user_password2),
                new KeyValuePair<string, string>("register_team", register_team.ToString())
                });
              
                response = await httpClient.PostAsync(new Uri(postData), nameValueCollection);
                responseString = response.Content.ReadAsStringAsync().Result;

            }

            if (responseString.Contains("Account Submitted -your account request has been submitted"))
            {
                 return "Data Submitted - your account request has gone to your club admins for activation";
            }
            else if (responseString.Contains("A user with this email address already exists - click forgot password to reset it"))
            {
                return "A user with this email address already exists - click forgot password to reset it";
            }
            else if (responseString.Contains("Data Submitted - your account request has gone to your club admins for activation"))
            {
                return "Data Submitted - your account request has gone to your club admins for activation";
            }
            return "";
        }
        catch (Exception)
        {
            return "";
        }

    }
}
}
