using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;

namespace TelviRa.Tests
{
    /// <summary>
    /// Starts the server replacement (stubs/Server, built beside the tests) on a free loopback port with
    /// a temp data folder, waits until it answers, and stops it on dispose. Url is its root, e.g.
    /// http://127.0.0.1:PORT; the app reaches it with api_v2_url = Url/v2/ and api_url = Url/admin/.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public string Url { get; }
        public string DataDir { get; } = Path.Combine(Path.GetTempPath(), "telvira-server-" + Guid.NewGuid().ToString("N"));
        readonly Process process;

        public ServerFixture()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "http://127.0.0.1:" + port;

            // tests/TelviRa.Tests/bin/<Configuration>/<tfm>/ -> stubs/Server/bin/<Configuration>/<tfm>/
            var bin = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            string dll = Path.GetFullPath(Path.Combine(bin.FullName, "../../../../../stubs/Server/bin", bin.Parent.Name, bin.Name, "TelviRa.Server.dll"));
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            foreach (var a in new[] { dll, "--urls", Url, "--data", DataDir })
                start.ArgumentList.Add(a);
            process = Process.Start(start);
            process.OutputDataReceived += (s, e) => { };
            process.ErrorDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

            using var client = new HttpClient();
            for (var until = DateTime.Now.AddSeconds(30); ; Thread.Sleep(200))
            {
                try { client.GetAsync(Url + "/v2/uploads").Result.Dispose(); return; }
                catch (Exception) when (DateTime.Now < until && !process.HasExited) { }
            }
        }

        public void Dispose()
        {
            if (!process.HasExited)
                process.Kill(true);
            process.Dispose();
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }
}
