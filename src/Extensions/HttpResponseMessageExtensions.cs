/*
 * Checks an HTTP response for success and, on failure, rethrows as WebApiException carrying the
 * status code and body.
 */
using Elmevex.Apps.Framework.Core.Exceptions;
using System.Net.Http;

namespace Elmevex.Apps.Framework.Core.Extensions
{
    public static class HttpResponseMessageExtensions
    {
        public static void EnsureSuccessStatusCodeEnriched(this HttpResponseMessage response)
        {
            // The body is read before the check, blocking on the task, so the exception can carry
            // it.
            string content = response.Content.ReadAsStringAsync().Result;
            try
            {
                response.EnsureSuccessStatusCode();
            }
            catch (HttpRequestException exception)
            {
                throw new WebApiException(exception.Message, content, response.StatusCode, exception);
            }
        }
    }
}
