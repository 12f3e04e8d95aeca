/*
 * Base for the TelviRa REST clients: it holds the service base address, user name and password,
 * builds an HTTP Basic authorization header from them, and offers a generic GET that returns the
 * raw body. Subclasses read these three properties at call time, so they must be set before any
 * request. Get sends no x-environment header, reports any failure to App Center Crashes and
 * returns null instead of throwing.
 */
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TelviRa.Model.Api.v2
{
    public class TelviRaAPI
    {
        public string BaseUrl { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }

        public TelviRaAPI(string BaseUrl, string UserName, string Password)
        {
            this.BaseUrl = BaseUrl;
            this.UserName = UserName;
            this.Password = Password;
        }

        public TelviRaAPI()
        {
        }

        public AuthenticationHeaderValue GetCredentials()
        {
            // The user name and password are joined as user:password and encoded as ASCII, so
            // non-ASCII characters become '?'. User a with password b gives a:b, which Base64
            // encodes to YTpi; a null part is joined as an empty string.
            var plainTextBytes = Encoding.ASCII.GetBytes(UserName + ":" + Password);
            return new AuthenticationHeaderValue("Basic", Convert.ToBase64String(plainTextBytes));
        }

        public async Task<string> Get(string method)
        {
            string myData = null;

            try
            {
                using (var client = new HttpClient())
                {
                    //setup the client
                    client.DefaultRequestHeaders.Authorization = GetCredentials();

                    //connect to the REST service
                    HttpResponseMessage response = await client.GetAsync(BaseUrl + method);

                    //check it was ok
                    response.EnsureSuccessStatusCode();

                    //read it back as a string
                    string json = await response.Content.ReadAsStringAsync();

                    // The body is returned unparsed; a success status with an empty body gives an
                    // empty string, not null.
                    myData = json;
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
