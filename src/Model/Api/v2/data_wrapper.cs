/*
 * Holds a single string data property, for JSON bodies that carry one data field.
 */
namespace TelviRa.Model.Api.v2
{
    public class data_wrapper
    {
        public string data { get; set; }
    }
}
