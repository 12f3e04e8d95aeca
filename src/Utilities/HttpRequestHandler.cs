using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Plugin.Settings;

namespace TelviRa.Utilities
{
    public static class HttpRequestHandler
    {
        /// <summary>
        /// Posts the parameters as a form to the address in the "navigate_url" setting (by default the
        /// admin API's navigate call) with the logged-on user; the answer's text, or null when the
        /// request fails.
        /// </summary>
        public static async Task<string> Run(Hashtable parameters)
        {
            try
            {
                var form = new List<KeyValuePair<string, string>>();
                foreach (DictionaryEntry p in parameters)
                    form.Add(new KeyValuePair<string, string>(p.Key.ToString(), p.Value?.ToString() ?? ""));

                string url = CrossSettings.Current.GetValueOrDefault("navigate_url", Variables.api_url + "api/navigate.php");
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic",
                        Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(Variables.email + ":" + Variables.password)));
                    var response = await client.PostAsync(url, new FormUrlEncodedContent(form));
                    if (!response.IsSuccessStatusCode)
                        return null;
                    return await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
