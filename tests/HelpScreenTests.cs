using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Android.Host;
using Stubs.Server;
using Xunit;

namespace Mobile.Tests
{
    /// <summary>
    /// The help screen against the server replacement: the help page's links show, and its phone
    /// and e-mail links, followed, open the dialer and the mail app.
    /// </summary>
    [Collection("ServiceConfiguration")]
    public class HelpScreenTests : IDisposable
    {
        private readonly string dataDir = Path.Combine(Path.GetTempPath(), "mobile-tests-" + Guid.NewGuid().ToString("N"));
        private readonly BackendServer server;
        private readonly Device device;

        public HelpScreenTests()
        {
            server = BackendServer.Start(new[] { "--port", "0" });
            device = Device.ForApp(typeof(Mobile.Android.Resource).Assembly, dataDir,
                new[] { new KeyValuePair<string, string>("service_base_url", server.BaseUrl + "/") });
            device.Boot();
        }

        public void Dispose()
        {
            device.Dispose();
            server.Dispose();
            if (Directory.Exists(dataDir))
                Directory.Delete(dataDir, true);
        }

        /// <summary>The seed's support phone number and e-mail address, which the page links.</summary>
        private static (string Phone, string Email) Support()
        {
            string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json"));
            using (JsonDocument seed = JsonDocument.Parse(text, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }))
                return (seed.RootElement.GetProperty("SupportPhoneNumber").GetString(), seed.RootElement.GetProperty("SupportEmail").GetString());
        }

        [Fact]
        public void PhoneAndEmailLinksOpenTheDialerAndTheMailApp()
        {
            var (phone, email) = Support();

            string screen = device.Execute("start HelpWebViewActivity");

            Assert.Contains("webView_help: WebView \"Help\" " + server.BaseUrl + "/help", screen);
            Assert.Contains("\"" + phone + "\" tel:" + phone, screen);
            Assert.Contains("\"" + email + "\" mailto:" + email, screen);
            Assert.Contains("opened: tel:" + phone, device.Execute("open tel:" + phone));
            Assert.Contains("opened: mailto:" + email, device.Execute("open mailto:" + email));
        }
    }
}
