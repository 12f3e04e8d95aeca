// Starts the federation server replacement (stubs/Server) on a free loopback port for the tests that
// talk to it, and stops it when they are done. Use with [Collection("Server")] tests or add
// ICollectionFixture<ServerFixture> to a collection; Point() aims the app's hosts at it.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Plugin.Settings;

namespace TelviRa.Tests
{
    public sealed class ServerFixture : IDisposable
    {
        readonly Process process;

        /// <summary>http://127.0.0.1:PORT</summary>
        public string Url { get; }
        /// <summary>Where the server keeps the registrations and uploads it receives.</summary>
        public string DataFolder { get; }

        public ServerFixture()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Url = "http://127.0.0.1:" + port;
            DataFolder = Path.Combine(Path.GetTempPath(), "telvira-server-" + Guid.NewGuid().ToString("N"));
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "TelviRa.slnx")))
                root = Path.GetDirectoryName(root);
            var info = new ProcessStartInfo("dotnet")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            foreach (string a in new[] { "run", "--project", Path.Combine(root, "stubs", "Server"), "--", "--urls", Url, "--data", DataFolder })
                info.ArgumentList.Add(a);
            var listening = new TaskCompletionSource<bool>();
            process = new Process { StartInfo = info };
            process.OutputDataReceived += (s, e) => { if (e.Data != null && e.Data.Contains("Now listening on")) listening.TrySetResult(true); };
            process.ErrorDataReceived += (s, e) => { };
            process.Exited += (s, e) => listening.TrySetResult(false);
            process.EnableRaisingEvents = true;
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            if (!listening.Task.Wait(TimeSpan.FromMinutes(3)) || !listening.Task.Result)
            {
                Dispose();
                throw new InvalidOperationException("stubs/Server did not start on " + Url);
            }
        }

        /// <summary>Points the app's v2 and v1 hosts (CrossSettings api_v2_url / api_url) at this server.</summary>
        public void Point()
        {
            CrossSettings.Current.AddOrUpdateValue("api_v2_url", Url + "/v2/");
            CrossSettings.Current.AddOrUpdateValue("api_url", Url + "/admin/");
        }

        public void Dispose()
        {
            try
            {
                if (!process.HasExited)
                    process.Kill(true);
                process.WaitForExit(10000);
            }
            catch (InvalidOperationException) { }
            try { Directory.Delete(DataFolder, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }
    }
}
