/*
 * Response model that carries only a result string.
 */
namespace TelviRa.Model.Api.v2.Model.Uploads
{
    public class SimpleResponce
    {
        public string result { get; set; }
    }
}
