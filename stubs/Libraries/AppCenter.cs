// Plain stand-in for Microsoft.AppCenter, .Analytics and .Crashes: nothing is sent anywhere. Start,
// TrackEvent and TrackError are recorded in public static lists and, while AppCenter.LogToStderr is
// true (default), printed as one line to stderr.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    /// <summary>
    /// Keeps the App Center SDK's calls in memory, whereas the real SDK sends them to the App
    /// Center service. Start, Analytics.TrackEvent and Crashes.TrackError only add to static lists
    /// and, while LogToStderr is true, print one line to stderr.
    /// </summary>
    public static class AppCenter
    {
        static readonly List<string> s_log = new List<string>();

        public static bool LogToStderr { get; set; } = true;
        public static bool Configured { get; private set; }
        public static string AppSecret { get; private set; }
        public static IReadOnlyList<Type> StartedServices { get; private set; } = new Type[0];

        /// <summary>Every recorded call, as printed.</summary>
        public static IReadOnlyList<string> Log { get { lock (s_log) return s_log.ToArray(); } }

        public static void Start(string appSecret, params Type[] services)
        {
            AppSecret = appSecret;
            StartedServices = services ?? new Type[0];
            Configured = true;
            Record("Start " + string.Join(", ", StartedServices.Select(t => t.Name)));
        }

        internal static void Record(string line)
        {
            lock (s_log) s_log.Add(line);
            if (LogToStderr) Console.Error.WriteLine("[AppCenter] " + line);
        }

        internal static string Describe(IDictionary<string, string> properties)
            => properties == null || properties.Count == 0 ? "" : " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}";
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        static readonly List<KeyValuePair<string, IDictionary<string, string>>> s_events = new List<KeyValuePair<string, IDictionary<string, string>>>();

        public static IReadOnlyList<KeyValuePair<string, IDictionary<string, string>>> TrackedEvents { get { lock (s_events) return s_events.ToArray(); } }

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            lock (s_events) s_events.Add(new KeyValuePair<string, IDictionary<string, string>>(name, properties));
            AppCenter.Record("TrackEvent " + name + AppCenter.Describe(properties));
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class ErrorAttachmentLog
    {
        public string FileName { get; private set; }
        public string Text { get; private set; }

        public static ErrorAttachmentLog AttachmentWithText(string text, string fileName) => new ErrorAttachmentLog { Text = text, FileName = fileName };
    }

    public sealed class TrackedError
    {
        internal TrackedError(Exception exception, IDictionary<string, string> properties, ErrorAttachmentLog[] attachments)
        {
            Exception = exception; Properties = properties; Attachments = attachments ?? new ErrorAttachmentLog[0];
        }

        public Exception Exception { get; }
        public IDictionary<string, string> Properties { get; }
        public IReadOnlyList<ErrorAttachmentLog> Attachments { get; }
    }

    public static class Crashes
    {
        static readonly List<TrackedError> s_errors = new List<TrackedError>();

        public static IReadOnlyList<TrackedError> TrackedErrors { get { lock (s_errors) return s_errors.ToArray(); } }

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params ErrorAttachmentLog[] attachments)
        {
            lock (s_errors) s_errors.Add(new TrackedError(exception, properties, attachments));
            AppCenter.Record("TrackError " + exception?.GetType().FullName + ": " + exception?.Message + AppCenter.Describe(properties));
        }
    }
}
