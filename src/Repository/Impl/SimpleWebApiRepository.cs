/*
 * Ready-to-use web API repository that passes its logger and IHttpClientFactory to
 * AbstractWebApiRepositoryBase and reports a fixed HttpClientName.
 */
using Microsoft.Extensions.Logging;
using System.Net.Http;
using Elmevex.Apps.Framework.Core.Repository.Abstract;

namespace Elmevex.Apps.Framework.Core.Repository.Impl
{
    public class SimpleWebApiRepository : AbstractWebApiRepositoryBase
    {
        public override string HttpClientName => "SimpleWebApiRepository";

        public SimpleWebApiRepository(ILogger<SimpleWebApiRepository> logger, IHttpClientFactory httpClientFactory)
            : base(logger, httpClientFactory)
        {
        }
    }
}
