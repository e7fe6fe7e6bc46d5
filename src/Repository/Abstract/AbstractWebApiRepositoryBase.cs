/*
 * Gives a derived repository POST, PUT, GET and PATCH calls, each in two forms: one returns the
 * raw HttpResponseMessage, and a typed one also turns the body into TResult. Each raw form builds
 * its content and ends in SendAsync, which adds the caller's headers, sends the request, and by
 * default turns a failing status into an exception. The typed forms first use WithAccept to add an
 * Accept header for mediaTypeOut, and then pass the response to ReadAsync, which reads it as XML
 * or JSON. Bodies are sent as JSON text unless mediaTypeIn is the form media type. Apart from the
 * logger and factory set in the constructor, no state is kept between calls.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Elmevex.Apps.Framework.Core.Extensions;
using Elmevex.Apps.Framework.Core.Repository.Interfaces;

namespace Elmevex.Apps.Framework.Core.Repository.Abstract
{
    /// <summary>
    /// Sends each request through the HttpClient that the factory registers under HttpClientName,
    /// so its base address and default headers come from the caller's AddHttpClient.
    /// </summary>
    public abstract class AbstractWebApiRepositoryBase : IWebApiRepository
    {
        public ILogger Logger { get; private set; }
        public IHttpClientFactory HttpClientFactory { get; private set; }

        /// <summary>
        /// Derived classes return the name their HttpClient was registered under with
        /// AddHttpClient. For a name that was never registered, IHttpClientFactory returns a client
        /// with default settings and no base address, so relative urls cannot be sent.
        /// </summary>
        public abstract string HttpClientName { get; }

        protected AbstractWebApiRepositoryBase(ILogger logger, IHttpClientFactory httpClientFactory)
        {
            Logger = logger;
            HttpClientFactory = httpClientFactory;
        }

        public async Task<TResult> PostAsync<TResult>(string url, object body, bool ensureStatusCode = true, Dictionary<string, string> customHeaders = null, string mediaTypeIn = "application/json", string mediaTypeOut = null)
        {
            // The order matters: WithAccept adds the Accept header before the request goes out,
            // and ReadAsync then parses whatever body comes back. With ensureStatusCode false, a
            // failing response still reaches ReadAsync.
            return await ReadAsync<TResult>(await PostAsync(url, body, ensureStatusCode, WithAccept(customHeaders, mediaTypeOut), mediaTypeIn), mediaTypeOut);
        }

        public Task<HttpResponseMessage> PostAsync(string url, object body, bool ensureStatusCode = true, Dictionary<string, string> customHeaders = null, string mediaTypeIn = "application/json")
        {
            return SendAsync(HttpMethod.Post, url, CreateContent(body, mediaTypeIn), ensureStatusCode, customHeaders);
        }

        public async Task<TResult> PutAsync<TResult>(string url, object body, bool ensureStatusCode = true, Dictionary<string, string> customHeaders = null, string mediaTypeIn = "application/json", string mediaTypeOut = null)
        {
            return await ReadAsync<TResult>(await PutAsync(url, body, ensureStatusCode, WithAccept(customHeaders, mediaTypeOut), mediaTypeIn), mediaTypeOut);
        }

        public Task<HttpResponseMessage> PutAsync(string url, object body, bool ensureStatusCode = true, Dictionary<string, string> customHeaders = null, string mediaTypeIn = "application/json")
        {
            return SendAsync(HttpMethod.Put, url, CreateContent(body, mediaTypeIn), ensureStatusCode, customHeaders);
        }

        public async Task<TResult> GetAsync<TResult>(string url, Dictionary<string, string> parameters = null, bool ensureStatusCode = true, Dictionary<string, string> customHeaders = null, string mediaTypeOut = null)
        {
            return await ReadAsync<TResult>(await GetAsync(url, parameters, ensureStatusCode, WithAccept(customHeaders, mediaTypeOut)), mediaTypeOut);
        }

        public Task<HttpResponseMessage> GetAsync(string url, Dictionary<string, string> parameters = null, bool ensureStatusCode = true, Dictionary<string, string> customHeaders = null)
        {
            if (parameters != null && parameters.Count > 0)
            {
                // Keys and values are escaped with Uri.EscapeDataString and appended after "?", or
                // after "&" when url already has a query. For example, "items" with q = "a b&c"
                // and page = "2" becomes "items?q=a%20b%26c&page=2". A null value makes
                // EscapeDataString throw ArgumentNullException.
                url += (url.Contains("?") ? "&" : "?") + string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
            }
            return SendAsync(HttpMethod.Get, url, null, ensureStatusCode, customHeaders);
        }

        public async Task<TResult> PatchAsync<TResult>(string url, object body, bool ensureStatusCode = true, Dictionary<string, string> customHeader = null, string mediaTypeIn = "application/json", string mediaTypeOut = null)
        {
            return await ReadAsync<TResult>(await PatchAsync(url, body, ensureStatusCode, WithAccept(customHeader, mediaTypeOut), mediaTypeIn), mediaTypeOut);
        }

        public Task<HttpResponseMessage> PatchAsync(string url, object body, bool ensureStatusCode = true, Dictionary<string, string> customHeaders = null, string mediaTypeIn = "application/json")
        {
            return SendAsync(HttpMethod.Patch, url, CreateContent(body, mediaTypeIn), ensureStatusCode, customHeaders);
        }

        private async Task<HttpResponseMessage> SendAsync(HttpMethod method, string url, HttpContent content, bool ensureStatusCode, Dictionary<string, string> customHeaders)
        {
            // A client is taken from the factory on every call, and a relative url is resolved
            // against its base address. Under ".../api/", "items" goes to "/api/items", while
            // "/status/404" starts from the host root and drops "/api/".
            HttpClient client = HttpClientFactory.CreateClient(HttpClientName);
            using (HttpRequestMessage request = new HttpRequestMessage(method, url))
            {
                request.Content = content;
                if (customHeaders != null)
                {
                    foreach (KeyValuePair<string, string> header in customHeaders)
                    {
                        // These go on the request headers, where HttpRequestHeaders.Add throws
                        // InvalidOperationException for content headers such as Content-Type. The
                        // body's type comes from mediaTypeIn instead.
                        request.Headers.Add(header.Key, header.Value);
                    }
                }

                HttpResponseMessage response = await client.SendAsync(request);
                if (ensureStatusCode)
                {
                    // Only a failing status with ensureStatusCode true throws, as a
                    // WebApiException that carries the status code and the response body. In every
                    // other case the response is returned whatever its status.
                    response.EnsureSuccessStatusCodeEnriched();
                }
                return response;
            }
        }

        private static HttpContent CreateContent(object body, string mediaTypeIn)
        {
            // The comparison is exact and case-sensitive, so a value with a charset parameter
            // falls through to the JSON branch.
            if (mediaTypeIn == "application/x-www-form-urlencoded")
            {
                return body.ToFormUrlEncodedContent();
            }
            // Every other media type gets the body serialized as JSON text, with Content-Type set
            // to that media type plus charset=utf-8.
            return new StringContent(body.ToJson(), Encoding.UTF8, mediaTypeIn);
        }

        /// <summary>
        /// The typed methods ask for mediaTypeOut through the Accept header, on a copy of the
        /// caller's headers.
        /// </summary>
        private static Dictionary<string, string> WithAccept(Dictionary<string, string> customHeaders, string mediaTypeOut)
        {
            if (mediaTypeOut == null)
            {
                return customHeaders;
            }
            // The headers are copied, so the caller's dictionary stays unchanged and can be reused
            // across calls.
            Dictionary<string, string> headers = customHeaders == null ? new Dictionary<string, string>() : new Dictionary<string, string>(customHeaders);
            // The indexer replaces any Accept value the caller put in customHeaders.
            headers["Accept"] = mediaTypeOut;
            return headers;
        }

        /// <summary>
        /// The body is read as XML when mediaTypeOut, or else the response's content type, is an
        /// XML type, and as JSON otherwise.
        /// </summary>
        private static async Task<TResult> ReadAsync<TResult>(HttpResponseMessage response, string mediaTypeOut)
        {
            string content = await response.Content.ReadAsStringAsync();
            // mediaTypeOut takes precedence over the response: asking for application/xml means
            // the body is parsed as XML even if the server labels it JSON. With mediaTypeOut null,
            // a response typed application/xml is read as XML.
            string mediaType = mediaTypeOut ?? response.Content.Headers.ContentType?.MediaType;
            // This is a plain substring test, so types such as text/xml or application/problem+xml
            // also count as XML. A response with no content type is read as JSON.
            if (mediaType != null && mediaType.Contains("xml"))
            {
                return content.FromXml<TResult>();
            }
            return content.FromJson<TResult>();
        }
    }
}
