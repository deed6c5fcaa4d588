using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using Android.Host;
using DORVINIX.Mobile.Core;
using Mobile.SAL.Common;
using Stubs.Server;

namespace Mobile.Tests
{
    /// <summary>
    /// The app on the device host against the server replacement, as the start command runs them:
    /// a free loopback port, the service URLs set to it, and a temporary data folder. Extra
    /// server options (e.g. "--minimum-version", "9.0") and settings may be given.
    /// </summary>
    public sealed class AppDevice : IDisposable
    {
        private readonly string dataDir = Path.Combine(Path.GetTempPath(), "mobile-tests-" + Guid.NewGuid().ToString("N"));

        public BackendServer Server { get; }

        public Device Device { get; private set; }

        public AppDevice(string[] serverArgs = null, params (string Name, string Value)[] settings)
        {
            Server = BackendServer.Start(new[] { "--port", "0" }.Concat(serverArgs ?? new string[0]).ToArray());
            Boot(settings);
        }

        /// <summary>Boots the device; again after Restart, with the same data folder.</summary>
        private void Boot((string Name, string Value)[] settings)
        {
            var all = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("service_base_url", Server.BaseUrl + "/"),
                new KeyValuePair<string, string>("instance_zenratia_url", Server.BaseUrl + "/"),
                new KeyValuePair<string, string>("instance_northwind_url", Server.BaseUrl.Replace("127.0.0.1", "localhost") + "/"),
            };
            all.AddRange(settings.Select(s => new KeyValuePair<string, string>(s.Name, s.Value)));
            Device = Device.ForApp(typeof(Mobile.Android.Resource).Assembly, dataDir, all);
            Device.Boot();
        }

        /// <summary>Turns the phone off and on: the app's memory is gone, its data folder stays.</summary>
        public void Restart(params (string Name, string Value)[] settings)
        {
            Device.Dispose();
            ServiceConfiguration.BearerAuthToken = null;
            VideoManager.Instance.DestroyPlatform();
            Boot(settings);
        }

        /// <summary>The app with jane signed in, on the home screen.</summary>
        public static AppDevice SignedIn()
        {
            var app = new AppDevice();
            string home = app.LogIn();
            Xunit.Assert.True(home.StartsWith("HomeActivity:", StringComparison.Ordinal), home);
            return app;
        }

        public static string[] Lines(string screen)
        {
            return screen.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
        }

        /// <summary>What the server answers jane's GET of the path, as JSON.</summary>
        public JsonElement ServerGet(string path)
        {
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes("jane:Passw0rd!")));
                return JsonDocument.Parse(client.GetStringAsync(Server.BaseUrl + path).GetAwaiter().GetResult()).RootElement.Clone();
            }
        }

        public string Run(string command)
        {
            return Device.Execute(command);
        }

        /// <summary>Runs each command in turn and returns the last screen.</summary>
        public string Run(params string[] commands)
        {
            string screen = null;
            foreach (var c in commands)
                screen = Device.Execute(c);
            return screen;
        }

        /// <summary>Logs in on the login screen the device booted to.</summary>
        public string LogIn(string user = "jane", string password = "Passw0rd!")
        {
            return Run("type userNameText " + user, "type userPasswordText " + password, "tap loginButton");
        }

        public void Dispose()
        {
            Device.Dispose();
            Server.Dispose();
            ServiceConfiguration.BearerAuthToken = null;
            VideoManager.Instance.DestroyPlatform();
            Mobile.Android.ZenraTiaApplication.IsExamRoomActive = false;
            if (Directory.Exists(dataDir))
                Directory.Delete(dataDir, true);
        }
    }
}
