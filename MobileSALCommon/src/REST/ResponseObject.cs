/*
 * Holds the raw response body text and its HTTP status code, both set once by the constructor and
 * exposed as public fields.
 */
using System.Net;

namespace Mobile.SAL.Common.REST
{
    public class ResponseObject
    {
        public string content;
        public HttpStatusCode statusCode;

        public ResponseObject(string content, HttpStatusCode statusCode)
        {
            this.content = content;
            this.statusCode = statusCode;
        }
    }
}
