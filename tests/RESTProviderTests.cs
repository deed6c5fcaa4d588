/*
 * Tests RESTProvider against an HttpListener opened on a free loopback port for each test
 * instance. The listener records the last request and its body, and it answers every request with
 * fixed JSON and a status the test can set. Assertions check the Authorization header choice,
 * extra headers, content types, bodies, methods, status pass-through and failure once the listener
 * is stopped. The collection attribute keeps these tests from running alongside other classes that
 * change the static ServiceConfiguration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Mobile.SAL.Common;
using Mobile.SAL.Common.DataTransferObjects.Request;
using Mobile.SAL.Common.REST;
using Xunit;

namespace Mobile.Tests
{
    [Collection("ServiceConfiguration")]
    public class RESTProviderTests : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string url;
        /// <summary>
        /// Overwritten on every request, so assertions see only the latest call.
        /// </summary>
        private HttpListenerRequest seen;
        private string seenBody;
        /// <summary>
        /// Sent with every response; a test sets it before calling, e.g. 401 to check that the
        /// status is passed back.
        /// </summary>
        private int status = 200;

        public RESTProviderTests()
        {
            // Binding port 0 lets the system choose a free port; the probe is stopped so the
            // HttpListener prefix can take that concrete port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            url = "http://127.0.0.1:" + port + "/api/";
            listener.Prefixes.Add(url);
            listener.Start();
            // The loop runs in the background and is never awaited; it ends when the listener
            // stops.
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                // GetContextAsync throws once the listener is stopped, which ends the loop.
                try { ctx = await listener.GetContextAsync(); } catch { return; }
                // seen and seenBody are set before the response is written, so by the time the
                // client's call returns they describe that call.
                seen = ctx.Request;
                using (var reader = new StreamReader(ctx.Request.InputStream))
                    seenBody = reader.ReadToEnd();
                var bytes = Encoding.UTF8.GetBytes("{\"ok\":true}");
                ctx.Response.StatusCode = status;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            // BearerAuthToken is static, so it is cleared to keep the token from leaking into
            // later tests.
            ServiceConfiguration.BearerAuthToken = null;
            listener.Stop();
        }

        private static readonly AuthorizationToken Jane = new AuthorizationToken { UserName = "jane", Password = "pw" };

        [Fact]
        public async Task SendsBasicCredentials()
        {
            ServiceConfiguration.BearerAuthToken = null;
            var content = await new RESTProvider().GetAsync(url + "user", Jane);
            Assert.Equal("{\"ok\":true}", content);
            // Without a bearer token the credentials are sent as Basic with base64 of
            // "name:password".
            Assert.Equal("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("jane:pw")), seen.Headers["Authorization"]);
        }

        [Fact]
        public async Task BearerTokenWinsAndExtraHeadersFollow()
        {
            // A set bearer token replaces the credentials in Authorization, and extra headers are
            // still added.
            ServiceConfiguration.BearerAuthToken = "tok1";
            await new RESTProvider().GetAsync(url + "user", Jane, new Dictionary<string, string> { { "X-Client", "app" } });
            Assert.Equal("Bearer tok1", seen.Headers["Authorization"]);
            Assert.Equal("app", seen.Headers["X-Client"]);
        }

        [Fact]
        public async Task PostsBodyWithItsContentTypeAndKeepsTheStatus()
        {
            ServiceConfiguration.BearerAuthToken = null;
            status = 401;
            // A 401 comes back in the reply object rather than as an exception, with the body
            // intact.
            var reply = await new RESTProvider().PostAsyncWithResponseObject(url + "login", "a=1&b=2", Jane, false, RESTProvider.FORM_URL_ENCODING);
            Assert.Equal(HttpStatusCode.Unauthorized, reply.statusCode);
            Assert.Equal("{\"ok\":true}", reply.content);
            Assert.Equal("POST", seen.HttpMethod);
            Assert.StartsWith("application/x-www-form-urlencoded", seen.ContentType);
            Assert.Equal("a=1&b=2", seenBody);

            // The sync Post without a content type argument sends JSON.
            new RESTProvider().Post(url + "sync", "{\"x\":1}", Jane);
            Assert.StartsWith("application/json", seen.ContentType);
            Assert.Equal("{\"x\":1}", seenBody);
        }

        [Fact]
        public void SyncDeleteSendsItsBody()
        {
            new RESTProvider().Delete(url + "visit", "{\"id\":1}", Jane);
            Assert.Equal("DELETE", seen.HttpMethod);
            Assert.Equal("{\"id\":1}", seenBody);
        }

        [Fact]
        public async Task AsyncCallToAStoppedServerFails()
        {
            // Stopping first leaves nothing listening on the port, so the call must throw.
            listener.Stop();
            await Assert.ThrowsAnyAsync<Exception>(() => new RESTProvider().GetAsync(url + "user", Jane));
        }

        [Fact]
        public void SyncCallToAStoppedServerFails()
        {
            listener.Stop();
            Assert.ThrowsAny<Exception>(() => new RESTProvider().Get(url + "user", Jane));
        }
    }
}
