/*
 * Checks ToJson and FromJson, both with default settings and with caller settings, and checks
 * ToDictionnary on an anonymous object.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Elmevex.Apps.Framework.Core.Extensions;
using Xunit;

namespace Elmevex.Apps.Framework.Core.Tests
{
    public class JsonConvertExtensionsTests
    {
        public class Item
        {
            public string Name { get; set; }
            public Item Child { get; set; }
        }

        [Fact]
        public void RoundTripsWithAndWithoutSettings()
        {
            Item item = new Item { Name = "a", Child = new Item { Name = "b" } };
            // Default settings write the null Child as null, with no whitespace, in declaration
            // order.
            Assert.Equal("{\"Name\":\"a\",\"Child\":{\"Name\":\"b\",\"Child\":null}}", item.ToJson());
            Assert.Equal("b", item.ToJson().FromJson<Item>().Child.Name);

            // NullValueHandling.Ignore drops the null Child, and MissingMemberHandling.Error makes
            // an unknown member such as "Other" throw instead of being skipped.
            JsonSerializerSettings settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore, MissingMemberHandling = MissingMemberHandling.Error };
            Assert.Equal("{\"Name\":\"a\",\"Child\":{\"Name\":\"b\"}}", item.ToJson(settings));
            Assert.Throws<JsonSerializationException>(() => "{\"Other\":1}".FromJson<Item>(settings));
        }

        [Fact]
        public void ToDictionnaryKeepsNestedObjectsAsJObject()
        {
            // Top-level values become plain entries, while a nested object stays a JObject, so
            // callers index into it by name.
            IDictionary<string, object> dictionary = new { Name = "a", Child = new { Id = 1 } }.ToDictionnary();
            Assert.Equal("a", dictionary["Name"]);
            Assert.Equal(1, ((JObject)dictionary["Child"])["Id"].Value<int>());
        }
    }
}
