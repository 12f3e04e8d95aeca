// Starts the federation server replacement (stubs/Server) once per test run on a free loopback port,
// for the tests that talk to it; it is stopped when the test process ends. Take ServerFixture as a
// class fixture (beside [Collection("App")]) or a collection fixture; Point() aims the app's hosts at it.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Plugin.Settings;

namespace TelviRa.Tests
{
    public sealed class ServerFixture
    {
        static readonly Lazy<ServerFixture> shared = new Lazy<ServerFixture>(() => new ServerFixture(true));
        readonly Process process;

        /// <summary>http://127.0.0.1:PORT</summary>
        public string Url { get; }
        /// <summary>Where the server keeps the registrations and uploads it receives.</summary>
        public string DataFolder { get; }

        public ServerFixture()
        {
            process = shared.Value.process;
            Url = shared.Value.Url;
            DataFolder = shared.Value.DataFolder;
        }

        ServerFixture(bool start)
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Url = "http://127.0.0.1:" + port;
            DataFolder = Directory.CreateTempSubdirectory("telvira-server-").FullName;
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "TelviRa.slnx")))
                root = Path.GetDirectoryName(root);
            // The server built beside the tests (same configuration), run by the dotnet host in its own
            // process and with no terminal input, so the id Stop ends is the server's own.
            string configuration = Path.GetFileName(Path.GetDirectoryName(Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory)));
            string server = Path.Combine(root, "stubs", "Server", "bin", configuration, "net10.0", "TelviRa.Server.dll");
            var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (string a in new[] { server, "--urls", Url, "--data", DataFolder })
                info.ArgumentList.Add(a);
            var listening = new TaskCompletionSource<bool>();
            process = new Process { StartInfo = info, EnableRaisingEvents = true };
            process.OutputDataReceived += (s, e) => { if (e.Data != null && e.Data.Contains("Now listening on")) listening.TrySetResult(true); };
            process.ErrorDataReceived += (s, e) => { };
            process.Exited += (s, e) => listening.TrySetResult(false);
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Stop();
            if (!listening.Task.Wait(TimeSpan.FromMinutes(3)) || !listening.Task.Result)
            {
                Stop();
                throw new InvalidOperationException("stubs/Server did not start on " + Url);
            }
        }

        /// <summary>Points the app's v2 and v1 hosts (CrossSettings api_v2_url / api_url) at this server.</summary>
        public void Point()
        {
            CrossSettings.Current.AddOrUpdateValue("api_v2_url", Url + "/v2/");
            CrossSettings.Current.AddOrUpdateValue("api_url", Url + "/admin/");
        }

        void Stop()
        {
            try
            {
                if (!process.HasExited)
                    process.Kill(true);
                process.WaitForExit(10000);
            }
            catch (Exception) { }
            try { Directory.Delete(DataFolder, true); } catch (Exception) { }
        }
    }
}
