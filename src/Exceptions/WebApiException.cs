/*
 * Carries a failed HTTP call's status code and response body alongside the message and inner
 * exception, and prints them together.
 */
using System;
using System.Net;

namespace Elmevex.Apps.Framework.Core.Exceptions
{
    public class WebApiException : System.Exception
    {
        public HttpStatusCode StatusCode { get; }
        public string Response { get; }

        public WebApiException(string message, string response, HttpStatusCode statusCode, Exception e) : base(message, e)
        {
            Response = response;
            StatusCode = statusCode;
        }

        public override string ToString()
        {
            // Prints message, status, body and stack trace, each on its own line.
            return $"{Message}{Environment.NewLine}{StatusCode}{Environment.NewLine}{Response}{Environment.NewLine}{StackTrace}";
        }
    }
}
