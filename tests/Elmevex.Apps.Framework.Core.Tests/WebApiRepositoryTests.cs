using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Elmevex.Apps.Framework.Core.Exceptions;
using Elmevex.Apps.Framework.Core.Extensions;
using Elmevex.Apps.Framework.Core.Repository.Impl;
using Elmevex.Apps.Framework.Core.Repository.Interfaces;
using Elmevex.Apps.Framework.Core.Stubs;
using Xunit;

namespace Elmevex.Apps.Framework.Core.Tests
{
    public class WebApiRepositoryTests : IAsyncLifetime
    {
        /// <summary>
        /// The server is started in the field initializer so the constructor can already read its
        /// URL.
        /// </summary>
        private readonly WebApplication _server = WebApiStandIn.Start(0);
        private readonly IWebApiRepository _repository;

        public WebApiRepositoryTests()
        {
            ServiceCollection services = new ServiceCollection();
            services.AddLogging();
            // The trailing slash keeps "/api/" in place: "items" resolves to "/api/items", whereas
            // without the slash the "api" segment would be replaced.
            services.AddHttpClient("SimpleWebApiRepository", c => c.BaseAddress = new Uri(_server.Urls.First() + "/api/"));
            services.AddSingleton<IWebApiRepository, SimpleWebApiRepository>();
            _repository = services.BuildServiceProvider().GetRequiredService<IWebApiRepository>();
        }

        public Task InitializeAsync() => Task.CompletedTask;

        public Task DisposeAsync() => _server.DisposeAsync().AsTask();

        private static string Header(Echo echo, string name) => echo.Headers.SingleOrDefault(h => h.Name == name)?.Value;

        [Fact]
        public async Task GetsWithParametersAndHeadersThenPostsJson()
        {
            Echo get = await _repository.GetAsync<Echo>("items", new Dictionary<string, string> { { "q", "a b&c" }, { "page", "2" } },
                customHeaders: new Dictionary<string, string> { { "X-Tenant", "t1" } });
            Assert.Equal("GET", get.Method);
            Assert.Equal("/api/items", get.Path);
            // EscapeDataString writes a space as %20, unlike the "+" that form encoding produces.
            Assert.Equal("?q=a%20b%26c&page=2", get.Query);
            Assert.Equal("t1", Header(get, "X-Tenant"));

            Echo post = await _repository.PostAsync<Echo>("items", new { Name = "n", Count = 3 });
            Assert.Equal("POST", post.Method);
            // StringContent appends the charset to the JSON media type.
            Assert.Equal("application/json; charset=utf-8", post.ContentType);
            Assert.Equal("{\"Name\":\"n\",\"Count\":3}", post.Body);
        }

        [Fact]
        public async Task PostsFormUrlEncodedBody()
        {
            Echo echo = await _repository.PostAsync<Echo>("form", new Dictionary<string, object> { { "a", 1 }, { "b", "x y" } },
                mediaTypeIn: "application/x-www-form-urlencoded");
            Assert.Equal("application/x-www-form-urlencoded", echo.ContentType);
            // Here the space comes through as "+", as form encoding writes it.
            Assert.Equal("a=1&b=x+y", echo.Body);
        }

        [Fact]
        public async Task PutsAndPatches()
        {
            HttpResponseMessage put = await _repository.PutAsync("items/1", new { Name = "p" });
            // The untyped PutAsync returns the raw response, so its body is parsed by hand here.
            Echo putEcho = (await put.Content.ReadAsStringAsync()).FromJson<Echo>();
            Assert.Equal("PUT", putEcho.Method);
            Assert.Equal("{\"Name\":\"p\"}", putEcho.Body);

            // The named argument is customHeader, which is the typed PatchAsync's parameter name.
            Echo patch = await _repository.PatchAsync<Echo>("items/1", new { Name = "q" }, customHeader: new Dictionary<string, string> { { "X-Tenant", "t2" } });
            Assert.Equal("PATCH", patch.Method);
            Assert.Equal("/api/items/1", patch.Path);
            Assert.Equal("t2", Header(patch, "X-Tenant"));
        }

        [Fact]
        public async Task ReadsXmlByMediaTypeOutOrResponseContentType()
        {
            Echo asked = await _repository.GetAsync<Echo>("xml", mediaTypeOut: "application/xml");
            Assert.Equal("application/xml", Header(asked, "Accept"));
            Assert.Equal("/api/xml", asked.Path);

            // There is no mediaTypeOut here. The caller's own Accept asks for XML, and the
            // response's application/xml content type makes ReadAsync choose XML.
            Echo byContentType = await _repository.PostAsync<Echo>("xml", new { Id = 1 }, customHeaders: new Dictionary<string, string> { { "Accept", "text/xml" } });
            Assert.Equal("POST", byContentType.Method);
            Assert.Equal("{\"Id\":1}", byContentType.Body);
        }

        [Fact]
        public async Task FailingStatusRaisesOnlyWithEnsureStatusCode()
        {
            WebApiException exception = await Assert.ThrowsAsync<WebApiException>(() => _repository.GetAsync<Echo>("/status/404"));
            Assert.Equal(HttpStatusCode.NotFound, exception.StatusCode);
            // WriteAsJsonAsync uses camelCase names by default, hence "path" in the stored body.
            Assert.Contains("\"path\":\"/status/404\"", exception.Response);
            Assert.Contains("NotFound", exception.ToString());
            Assert.Contains(exception.Response, exception.ToString());

            // With ensureStatusCode false, the 500 response comes back without throwing.
            HttpResponseMessage response = await _repository.PostAsync("/status/500", new { }, ensureStatusCode: false);
            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
        }

        [Fact]
        public void EnsureSuccessStatusCodeEnrichedPassesSuccessAndRaisesFailure()
        {
            new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("ok") }.EnsureSuccessStatusCodeEnriched();

            WebApiException exception = Assert.Throws<WebApiException>(() =>
                new HttpResponseMessage(HttpStatusCode.BadRequest) { Content = new StringContent("bad input") }.EnsureSuccessStatusCodeEnriched());
            Assert.Equal(HttpStatusCode.BadRequest, exception.StatusCode);
            // Response holds the body text as it was received.
            Assert.Equal("bad input", exception.Response);
        }
    }
}
