using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using AndroidHost;
using Xunit;

namespace BrireDor.Tests
{
    // The backend stand-in as a child process, its certificate at SSL_CERT_FILE (set by the generated .runsettings); logs what it received.
    public sealed class Backend : IDisposable
    {
        readonly Process process;
        readonly List<string> received = new List<string>();

        public string Url { get; }

        public Backend()
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            // Port 0 lets the OS pick a free port, so the real address is known only from the
            // child's output.
            foreach (var arg in new[] { Environment.GetEnvironmentVariable("BRIREDOR_BACKEND"), "--urls", "https://127.0.0.1:0", "--cert", Environment.GetEnvironmentVariable("SSL_CERT_FILE") })
                start.ArgumentList.Add(arg);
            process = Process.Start(start);
            // The first line the backend prints is its URL. Every later line is one received
            // request.
            Url = process.StandardOutput.ReadLine();
            // Keeps draining stdout so the child never blocks on a full pipe. As a background
            // thread it does not keep the test process alive.
            new Thread(() =>
            {
                for (string line; (line = process.StandardOutput.ReadLine()) != null;)
                    lock (received) received.Add(line);
            }) { IsBackground = true }.Start();
            // Set only after the URL is read. The app then sends discovery and LinkedIn calls to
            // this backend.
            Environment.SetEnvironmentVariable("BRIREDOR_DISCOVERY_URL", Url);
            Environment.SetEnvironmentVariable("BRIREDOR_LINKEDIN_URL", Url);
        }

        // The requests received since the last call.
        public List<string> Received()
        {
            // The reader thread adds under the same lock, so no line is lost between the copy and
            // the Clear.
            lock (received)
            {
                var lines = received.ToList();
                received.Clear();
                return lines;
            }
        }

        public void Dispose()
        {
            // Waits for the exit so the port and certificate are released before the next run.
            process.Kill();
            process.WaitForExit();
        }
    }

    [CollectionDefinition("backend")]
    public class BackendCollection : ICollectionFixture<Backend> { }

    // The app on the device stand-in. The app's database is a process-wide singleton, so every phone of the test run shares one
    // data folder; a session ends logged out, as the next one starts.
    public sealed class PhoneSession : IDisposable
    {
        /// <summary>
        /// Created once per test process. The handler below deletes it, with its contents, when the
        /// process exits.
        /// </summary>
        public static readonly string Folder = Directory.CreateTempSubdirectory("briredor-device").FullName;

        static PhoneSession() => AppDomain.CurrentDomain.ProcessExit += (sender, e) => Directory.Delete(Folder, true);

        // The app's files live in that folder from the start, before any test touches the database.
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void UseDeviceFolder() => Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);

        public Phone Phone { get; } = new Phone(Folder);

        // The app's text for a key, in the app's language.
        public static string T(string key) => (string)typeof(App).Assembly.GetType("BrireDor.Translations.Translations").GetProperty(key, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

        // Runs the commands and returns what they printed, then the screen.
        public string Run(params string[] commands) => string.Concat(commands.Select(Phone.Execute)) + Phone.Show();

        // Anna's login in the first of her two environments (Acme), up to the Login tap.
        public string LogInAsAnna(string password) =>
            Run("type EntryEmail anna@acme.test", "tap NextButton", "row EnvironMentListView 0", "type EntryPassword " + password, "tap ButtonLogin");

        public void Dispose()
        {
            // Logs out only when a profile is current, and waits synchronously, so the next
            // session starts from the login page.
            if (Models.Profile.Current() != null)
                ((App)Xamarin.Forms.Application.Current).LogoutAsync().GetAwaiter().GetResult();
            Phone.Dispose();
        }
    }
}
