/*
 * Declares an HTTP client contract for POST, PUT, GET and PATCH, each in two forms: a generic one
 * returning a TResult and one returning the HttpResponseMessage itself. Optional arguments cover
 * the status check, extra headers by name and value, and the media types, with the request body's
 * type defaulting to application/json.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Elmevex.Apps.Framework.Core.Repository.Interfaces
{
    public interface IWebApiRepository
    {
        Task<TResult> PostAsync<TResult>(string url, object body, bool ensureStatusCode = true, Dictionary<string, string> customHeaders = null, string mediaTypeIn = "application/json", string mediaTypeOut = null);

        /// <summary>
        /// Has no TResult or mediaTypeOut, so reading the response is left to the caller.
        /// </summary>
        Task<HttpResponseMessage> PostAsync(
            string url,
            object body,
            bool ensureStatusCode = true,
            Dictionary<string, string> customHeaders = null,
            string mediaTypeIn = "application/json");

        Task<TResult> PutAsync<TResult>(string url, object body, bool ensureStatusCode = true, Dictionary<string, string> customHeaders = null, string mediaTypeIn = "application/json", string mediaTypeOut = null);

        Task<HttpResponseMessage> PutAsync(
            string url,
            object body,
            bool ensureStatusCode = true,
            Dictionary<string, string> customHeaders = null,
            string mediaTypeIn = "application/json");

        /// <summary>
        /// GET takes no body; query values come in the parameters dictionary of string keys and
        /// values.
        /// </summary>
        Task<TResult> GetAsync<TResult>(
            string url,
            Dictionary<string, string> parameters = null,
            bool ensureStatusCode = true,
            Dictionary<string, string> customHeaders = null,
            string mediaTypeOut = null);

        Task<HttpResponseMessage> GetAsync(
            string url,
            Dictionary<string, string> parameters = null,
            bool ensureStatusCode = true,
            Dictionary<string, string> customHeaders = null);

        /// <summary>
        /// Callers using named arguments must write customHeader here, singular, unlike
        /// customHeaders in every other method.
        /// </summary>
        Task<TResult> PatchAsync<TResult>(
            string url,
            object body,
            bool ensureStatusCode = true,
            Dictionary<string, string> customHeader = null,
            string mediaTypeIn = "application/json",
            string mediaTypeOut = null);

        Task<HttpResponseMessage> PatchAsync(
            string url,
            object body,
            bool ensureStatusCode = true,
            Dictionary<string, string> customHeaders = null,
            string mediaTypeIn = "application/json");
    }
}
