using Newtonsoft.Json;

namespace TelviRa.Helper
{
    /// <summary>
    /// JSON form of a match for the cloud copy (MatchLite.big_object).
    /// </summary>
    public static class ExtendedSerialiser
    {
        public static string Serialise(object o)
        {
            return JsonConvert.SerializeObject(o, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
        }
    }
}
