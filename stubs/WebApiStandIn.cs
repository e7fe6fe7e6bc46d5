// Stand-in for the web API that a caller points the library at: no real service, it answers every
// request with what it received, as JSON, or as XML when the Accept header asks for XML. A request
// to /status/{code} gets that status, with the same echo as its body.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Elmevex.Apps.Framework.Core.Stubs
{
    public class Header
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class Echo
    {
        public string Method { get; set; }
        public string Path { get; set; }
        public string Query { get; set; }
        public List<Header> Headers { get; set; }
        public string ContentType { get; set; }
        public string Body { get; set; }
    }

    public static class WebApiStandIn
    {
        /// <summary>
        /// Starts the server on 127.0.0.1; port 0 takes a free one, which app.Urls then gives.
        /// </summary>
        public static WebApplication Start(int port)
        {
            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            WebApplication app = builder.Build();
            app.Urls.Add("http://127.0.0.1:" + port);
            app.Run(EchoAsync);
            app.Start();
            return app;
        }

        private static async Task EchoAsync(HttpContext context)
        {
            HttpRequest request = context.Request;
            Echo echo = new Echo
            {
                Method = request.Method,
                Path = request.Path,
                Query = request.QueryString.Value,
                Headers = request.Headers.Select(h => new Header { Name = h.Key, Value = h.Value.ToString() }).ToList(),
                ContentType = request.ContentType,
                Body = await new StreamReader(request.Body).ReadToEndAsync()
            };
            if (request.Path.StartsWithSegments("/status", out PathString code) && int.TryParse(code.Value.TrimStart('/'), out int status))
            {
                context.Response.StatusCode = status;
            }

            if (request.Headers.Accept.ToString().Contains("xml"))
            {
                StringWriter writer = new StringWriter();
                new XmlSerializer(typeof(Echo)).Serialize(writer, echo);
                context.Response.ContentType = "application/xml";
                await context.Response.WriteAsync(writer.ToString());
            }
            else
            {
                await context.Response.WriteAsJsonAsync(echo);
            }
        }
    }
}
