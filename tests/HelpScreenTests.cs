using System;
using System.IO;
using System.Text.Json;
using Xunit;

namespace Mobile.Tests
{
    /// <summary>
    /// The help screen against the server replacement: the help page's links show, and its phone
    /// and e-mail links, followed, open the dialer and the mail app.
    /// </summary>
    [Collection("ServiceConfiguration")]
    public class HelpScreenTests
    {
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

            using (var app = new AppDevice())
            {
                string screen = app.Run("start HelpWebViewActivity");

                Assert.Contains("webView_help: WebView \"Help\" " + app.Server.BaseUrl + "/help", screen);
                Assert.Contains("\"" + phone + "\" tel:" + phone, screen);
                Assert.Contains("\"" + email + "\" mailto:" + email, screen);
                Assert.Contains("opened: tel:" + phone, app.Run("open tel:" + phone));
                Assert.Contains("opened: mailto:" + email, app.Run("open mailto:" + email));
            }
        }
    }
}
