// Test helper: starts the account server stand-in once, on a free port of 127.0.0.1, reads the URL from its
// first line and keeps every line it prints (the sign-in codes it would e-mail, the accounts it saves).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;

namespace Norvovel.Tests
{
    public static class AccountServer
    {
        private static readonly List<string> output = new List<string>();
        private static Process process;

        /// <summary>The base URL the server listens on, the server started on first use.</summary>
        public static string url
        {
            get
            {
                if (process != null) return lines[0];
                process = Process.Start(new ProcessStartInfo("dotnet", "exec \"" + Path.Combine(AppContext.BaseDirectory, "AccountServer.dll") + "\" 0")
                    { RedirectStandardOutput = true, UseShellExecute = false });
                process.OutputDataReceived += (_, e) => { if (e.Data != null) lock (output) output.Add(e.Data); };
                process.BeginOutputReadLine();
                AppDomain.CurrentDomain.ProcessExit += (_, _) => process.Kill();
                waitFor(l => l.StartsWith("http://"));
                return lines[0];
            }
        }

        public static string[] lines
        {
            get { lock (output) return output.ToArray(); }
        }

        /// <summary>The last line that matches among those printed from line number `from` on, waiting up to five seconds for it.</summary>
        public static string waitFor(Func<string, bool> match, int from = 0)
        {
            for (int i = 0; i < 100; i++, Thread.Sleep(50))
                if (lines.Skip(from).LastOrDefault(match) is string line) return line;
            throw new TimeoutException("the account server printed no such line");
        }

        /// <summary>The sign-in code the server would have e-mailed to that address.</summary>
        public static string codeFor(string email) => waitFor(l => l.StartsWith("code " + email + " ")).Split(' ')[2];

        /// <summary>Sends a request to the server as the game would, for a test's setup; the reply's body.</summary>
        public static string send(string method, string path, string body, string token = null)
        {
            var request = new HttpRequestMessage(new HttpMethod(method), url + path) { Content = new StringContent(body) };
            if (token != null) request.Headers.Add("X-Token", token);
            return client.Send(request).Content.ReadAsStringAsync().Result;
        }

        /// <summary>Points the game's server host at the stand-in, or at nothing (no network).</summary>
        public static void online(bool online) =>
            Environment.SetEnvironmentVariable("NORVOVEL_HOSTS", online ? "api.service.example=" + url : null);

        private static readonly HttpClient client = new HttpClient();
    }
}
