/*
 * Sends HTTP DELETE, GET, POST and PUT requests through RestSharp and returns the reply body as
 * text, or body plus status code through PostAsyncWithResponseObject. The public methods only pick
 * the verb and fill defaults, then pass everything to Execute (blocking) or to ExecuteAsync and
 * ExecuteAsyncWithResponseObject (callback based, exposed as tasks). Every call reads
 * ServiceConfiguration.BearerAuthToken afresh, so changing that shared setting changes the
 * authentication of all later requests. A non-OK status is only logged; a failure with no reply is
 * thrown by the blocking path and faults the task on the async paths.
 */
using Mobile.SAL.Common.DataTransferObjects.Request;
using Mobile.Util.Common.Logging;
using RestSharp;
using RestSharp.Authenticators;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
  
namespace Mobile.SAL.Common.REST
{
    /// <summary>
    /// Wraps RestSharp calls; a new RestClient is built per call with the full URL as its base.
    /// </summary>
    class RESTProvider
    {
        /// <summary>
        /// Content type for a JSON body; the blocking path uses it for every body, and the async
        /// verbs use it unless the caller passes another urlEncoding.
        /// </summary>
        public const string DEFAULT_JSON_URL_ENCODING = "application/json";
        /// <summary>
        /// Passed as urlEncoding to send a form post; the body string is sent unchanged under this
        /// content type, so the caller supplies it already encoded.
        /// </summary>
        public const string FORM_URL_ENCODING = "application/x-www-form-urlencoded";

        /// <summary>
        /// Blocking DELETE; because logRequest keeps its default of true, the body is written to
        /// the debug log.
        /// </summary>
        public string Delete(string url, string body, AuthorizationToken authorizationToken)
        {
            return Execute(Method.DELETE, url, body, authorizationToken);
        }

        /// <summary>
        /// No extra headers can be given on this path.
        /// </summary>
        public Task<string> DeleteAsync(string url, string body, AuthorizationToken authorizationToken, 
                                        string urlEncoding = DEFAULT_JSON_URL_ENCODING)
        {
            return ExecuteAsync(Method.DELETE, url, body, authorizationToken, urlEncoding, null);
        }

        /// <summary>
        /// Blocking GET; Execute attaches no body for GET, so only the URL and authentication are
        /// sent.
        /// </summary>
        public string Get(string url, AuthorizationToken authorizationToken)
        {
            return Execute(Method.GET, url, null, authorizationToken);
        }

        /// <summary>
        /// No token is passed, yet a configured bearer token is still added; the null urlEncoding
        /// is never read because GET attaches no body.
        /// </summary>
        public Task<string> GetAsync(string url)
        {
            return ExecuteAsync(Method.GET, url, null, null, null, null);
        }

        public Task<string> GetAsync(string url, Dictionary<string,string> additionalHeaders)
        {
            return ExecuteAsync(Method.GET, url, null, null,null, additionalHeaders);
        }

        /// <summary>
        /// With a null token and no bearer token configured, the request goes out without any
        /// Authorization header.
        /// </summary>
        public Task<string> GetAsync(string url, AuthorizationToken authorizationToken, Dictionary<string,string>  additionalHeaders = null)
        {
            return ExecuteAsync(Method.GET, url, null, authorizationToken,null, additionalHeaders);
        }

        /// <summary>
        /// Blocking POST; a null body is still attached as a JSON parameter.
        /// </summary>
        public string Post(string url, string body, AuthorizationToken authorizationToken)
        {
            return Execute(Method.POST, url, body, authorizationToken);
        }

        /// <summary>
        /// Sends a POST with no body and no headers beyond a configured bearer token.
        /// </summary>
        public Task<string> PostAsync(string url)
        {
            return ExecuteAsync(Method.POST, url, null, null, null, null);
        }

        /// <summary>
        /// logRequest false keeps the body out of the debug log; only the verb and URL are logged.
        /// </summary>
        public Task<string> PostAsync(string url, string body, AuthorizationToken authorizationToken, bool logRequest = true,
                                      string urlEncoding = DEFAULT_JSON_URL_ENCODING, Dictionary<string, string> additionalHeader = null)
        {
            return ExecuteAsync(Method.POST, url, body, authorizationToken,urlEncoding, additionalHeader, logRequest);
        }

        /// <summary>
        /// Unlike PostAsync, the task's result keeps the HTTP status next to the content; no extra
        /// headers can be given.
        /// </summary>
        public Task<ResponseObject> PostAsyncWithResponseObject(string url, string body, AuthorizationToken authorizationToken, bool logRequest = true,
                                      string urlEncoding = DEFAULT_JSON_URL_ENCODING)
        {
            return ExecuteAsyncWithResponseObject(Method.POST, url, body, authorizationToken, urlEncoding, null, logRequest);
        }

        /// <summary>
        /// Same body, log and content-type rules as PostAsync, without extra headers.
        /// </summary>
        public Task<string> PutAsync(string url, string body, AuthorizationToken authorizationToken, bool logRequest = true,
                                      string urlEncoding = DEFAULT_JSON_URL_ENCODING)
        {
            return ExecuteAsync(Method.PUT, url, body, authorizationToken, urlEncoding, null, logRequest);
        }

        #region Private Methods

        /// <summary>
        /// Synchronous path: the body is always sent as JSON for POST, PUT and DELETE, even when it
        /// is null; a transport error is thrown.
        /// </summary>
        private string Execute(Method method, string url, string body, AuthorizationToken authorizationToken, bool logRequest = true)
        {
            var client = new RestClient(url);
            var request = new RestRequest(method);

            if (method == Method.POST || method == Method.PUT || method == Method.DELETE)
                request.AddParameter(DEFAULT_JSON_URL_ENCODING, body, ParameterType.RequestBody);

            // A configured bearer token takes priority over the supplied basic credentials, which
            // are then ignored.
            if (!String.IsNullOrWhiteSpace(ServiceConfiguration.BearerAuthToken))
            {
                request.AddHeader("Authorization", string.Format("Bearer {0}", ServiceConfiguration.BearerAuthToken));
            }
            else if (authorizationToken != null)
            {
                client.Authenticator = new HttpBasicAuthenticator(authorizationToken.UserName, authorizationToken.Password);
            }


            // The body is logged unless logRequest is false, so pass false for sensitive payloads.
            if (logRequest)
                Logger.Instance.Debug("Calling service: {0}\nWith data: {1}", url, body);

            // Blocks the calling thread until RestSharp has a reply or an error.
            var response = client.Execute(request);

            // Only status 200 escapes this warning; a 201 or 204 success is also logged as a
            // warning, while the body is still returned.
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                Logger.Instance.Warn("Service call to {0} returned a {1} status code.", url, (int)response.StatusCode);

            // A failure with no reply reaches the caller as RestSharp's recorded exception; this
            // method does not log it.
            if (response.ErrorException != null)
                throw response.ErrorException;

            // Content is returned for every status, so error bodies reach the Validate methods;
            // only the log shows the status.
            return response.Content;
        }

        /// <summary>
        /// Static and shares no state with the instance methods beyond the configured bearer token.
        /// </summary>
        private static Task<string> ExecuteAsync(Method method, string url, string body, AuthorizationToken authorizationToken,
                                          string urlEncoding, Dictionary<string, string> additionalHeaders, bool logRequest = true)
        {
            try
            {
                var client = new RestClient(url);

                var request = new RestRequest(method);

                // An empty body is never attached; urlEncoding becomes the content type of the
                // body.
                if (!String.IsNullOrEmpty(body))
                    if (method == Method.POST || method == Method.PUT || method == Method.DELETE)
                        request.AddParameter(urlEncoding, body, ParameterType.RequestBody);

                // Same rule as the blocking path: a configured bearer token suppresses basic
                // authentication.
                if (!String.IsNullOrWhiteSpace(ServiceConfiguration.BearerAuthToken))
                {
                    request.AddHeader("Authorization", string.Format("Bearer {0}", ServiceConfiguration.BearerAuthToken));
                }
                else if (authorizationToken != null)
                {
                    client.Authenticator = new HttpBasicAuthenticator(authorizationToken.UserName, authorizationToken.Password);
                }

                // Extra headers are added after Authorization, so a duplicate name adds a second
                // header.
                if (additionalHeaders != null)
                {
                    foreach (var header in additionalHeaders)
                        request.AddHeader(header.Key, header.Value);
                }
                
                //String or json blob
                if (logRequest)
                    Logger.Instance.Debug("Calling service({0}): {1}\nWith data: {2}", method, url, body);
                else
                    Logger.Instance.Debug("Calling service({0}): {1}", method, url);

                // Adapts RestSharp's callback API to a Task; the task completes with the content
                // for every status and faults with the transport error when no reply came.
                var tcs = new TaskCompletionSource<string>();

                // The callback runs when RestSharp finishes, after this method has already
                // returned the task; it settles the task exactly once, either with the content or
                // with the exception.
                client.ExecuteAsync(request, response =>
                {
                    if (response.StatusCode != System.Net.HttpStatusCode.OK)
                        Logger.Instance.Warn("Service call to {0} returned a {1} status code.", url, (int)response.StatusCode);

                    if (response.ErrorException != null)
                        tcs.SetException(response.ErrorException);
                    else
                        tcs.SetResult(response.Content);
                });

                // The task is handed back before the reply arrives; awaiting it yields the body or
                // rethrows the transport exception.
                return tcs.Task;
            }
            catch(Exception ex)
            {
                // Only errors raised while building or starting the request land here; failures
                // inside the callback travel through the task and are not logged by this catch.
                Logger.Instance.Error(ex, "Error calling service at: {0}", url);
                throw;
            }
        }

        /// <summary>
        /// Same as ExecuteAsync, but the status code is kept so callers can act on it.
        /// </summary>
        private static Task<ResponseObject> ExecuteAsyncWithResponseObject(Method method, string url, string body, AuthorizationToken authorizationToken,
                                          string urlEncoding,Dictionary<string, string> additionalHeaders, bool logRequest = true)
        {
            try
            {
                var client = new RestClient(url);

                var request = new RestRequest(method);

                // Same rules as ExecuteAsync: a null or empty body is skipped, and urlEncoding
                // becomes the content type of the body.
                if (!String.IsNullOrEmpty(body))
                    if (method == Method.POST || method == Method.PUT ||method == Method.DELETE)
                        request.AddParameter(urlEncoding, body, ParameterType.RequestBody);

                // Bearer token first, basic credentials only when no bearer token is configured.
                if (!String.IsNullOrWhiteSpace(ServiceConfiguration.BearerAuthToken))
                {
                    request.AddHeader("Authorization", string.Format("Bearer {0}", ServiceConfiguration.BearerAuthToken));
                }
                else if (authorizationToken != null)
                {
                    client.Authenticator = new HttpBasicAuthenticator(authorizationToken.UserName, authorizationToken.Password);
                }

                if (additionalHeaders != null)
                {
                    foreach (var header in additionalHeaders)
                        request.AddHeader(header.Key, header.Value);
                }

                //String or json blob
                if (logRequest)
                    Logger.Instance.Debug("Calling service({0}): {1}\nWith data: {2}", method, url, body);
                else
                    Logger.Instance.Debug("Calling service({0}): {1}", method, url);

                // Completes with a ResponseObject instead of a bare string.
                var tcs = new TaskCompletionSource<ResponseObject>();

                client.ExecuteAsync(request, response =>
                {
                    if (response.StatusCode != System.Net.HttpStatusCode.OK)
                        Logger.Instance.Warn("Service call to {0} returned a {1} status code.", url, (int)response.StatusCode);

                    // A reply with any status, for example 404 with an error body, completes the
                    // task with that status; only a failure with no reply faults it.
                    if (response.ErrorException != null)
                        tcs.SetException(response.ErrorException);
                    else
                        tcs.SetResult(new ResponseObject(response.Content, response.StatusCode));
                });

                return tcs.Task;
            }
            catch (Exception ex)
            {
                // Like ExecuteAsync, only errors raised before the request is sent are logged and
                // rethrown here.
                Logger.Instance.Error(ex, "Error calling service at: {0}", url);
                throw;
            }
        }
        #endregion
    }
}
