/*
 * Checks which side of Json.NET's QtySpecified convention each of three contract resolvers
 * removes. The write side decides whether Qty is written while QtySpecified is false, and the read
 * side decides whether reading Qty sets QtySpecified.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using Elmevex.Apps.Framework.Core.Extensions;
using Elmevex.Apps.Framework.Core.Newtonsoft;
using Xunit;

namespace Elmevex.Apps.Framework.Core.Tests
{
    public class ContractResolverTests
    {
        public class Order
        {
            public int Qty { get; set; }
            public bool QtySpecified { get; set; }
        }

        [Theory]
        [InlineData(typeof(IgnoreGetIsSpecifiedContractResolver), true, true)]
        [InlineData(typeof(IgnoreSetIsSpecifiedContractResolver), false, false)]
        [InlineData(typeof(IgnoreIsSpecifiedContractResolver), true, false)]
        public void DropsItsIsSpecifiedHooks(Type resolver, bool qtyWritten, bool specifiedSetOnRead)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = (IContractResolver)Activator.CreateInstance(resolver) };
            // With the convention in place, QtySpecified false keeps Qty out of the output, so
            // true here means the write-side hook was dropped.
            Assert.Equal(qtyWritten, new Order { Qty = 5 }.ToJson(settings).Contains("\"Qty\":5"));
            Assert.Equal(specifiedSetOnRead, "{\"Qty\":5}".FromJson<Order>(settings).QtySpecified);
        }
    }
}
