using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Xunit;

namespace ZenleFen.Tests
{
    /// <summary>
    /// Starts the backend stand-in once for the tests that run the app, and runs the app on the
    /// Android host stand-in: each run is a freshly installed app (its own data folder) that
    /// takes the given input lines and returns what the host printed.
    /// </summary>
    public sealed class AppSession : IDisposable
    {
        static readonly string Root = FindRoot();
        static readonly string Configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
        readonly Process server;

        public AppSession()
        {
            if (Answers())
                return;
            server = Start(Built("stubs/ZenleFenServer", "ZenleFenServer.dll"), "");
            for (int i = 0; i < 100 && !Answers(); i++)
                Thread.Sleep(200);
            Assert.True(Answers(), "the backend stand-in did not start");
        }

        /// <summary>Runs the app with the host options and input lines; returns the host's output.</summary>
        public string Run(string options, params string[] input)
        {
            var data = Path.Combine(Path.GetTempPath(), "zenlefen-test-" + Guid.NewGuid().ToString("N"));
            using (var host = Start(Built("stubs/AndroidHost", "AndroidHost.dll"), $"--data {data} {options}"))
            {
                foreach (var line in input.Concat(new[] { "quit" }))
                    host.StandardInput.WriteLine(line);
                host.StandardInput.Close();
                var output = host.StandardOutput.ReadToEndAsync();
                Assert.True(host.WaitForExit(180000), "the app did not finish its input");
                if (Directory.Exists(data))
                    Directory.Delete(data, true);
                return output.Result;
            }
        }

        /// <summary>The last screen the host printed before the given input line was echoed.</summary>
        public static string ScreenAfter(string output, string inputLine)
        {
            var start = output.LastIndexOf("> " + inputLine, StringComparison.Ordinal);
            Assert.True(start >= 0, "no input line " + inputLine);
            var end = output.IndexOf("\n> ", start + 1, StringComparison.Ordinal);
            return end < 0 ? output.Substring(start) : output.Substring(start, end - start);
        }

        public void Dispose()
        {
            if (server != null && !server.HasExited)
                server.Kill(true);
        }

        static bool Answers()
        {
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(2) })
                    return client.GetAsync("http://127.0.0.1:5080/firebase/countries.json").Result.IsSuccessStatusCode;
            }
            catch (Exception)
            {
                return false;
            }
        }

        static string Built(string project, string dll) => Path.Combine(Root, project, "bin", Configuration, "net10.0", dll);

        static Process Start(string dll, string arguments)
        {
            var info = new ProcessStartInfo("dotnet", $"\"{dll}\" {arguments}")
            {
                WorkingDirectory = Root,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            // The server watches no files: many servers on one machine exhaust the inotify watches.
            info.Environment["DOTNET_hostBuilder__reloadConfigOnChange"] = "false";
            var process = Process.Start(info);
            if (arguments.Length == 0)
            {
                // The server logs each request; its output is read and dropped so it never blocks.
                process.OutputDataReceived += (sender, e) => { };
                process.BeginOutputReadLine();
            }
            return process;
        }

        static string FindRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "ZenleFen.sln")))
                dir = dir.Parent;
            return dir.FullName;
        }
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<AppSession> { }
}
