/*
 * Checks that ToFormUrlEncodedContent encodes both dictionary entries and object properties, and
 * which name each property gets.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Elmevex.Apps.Framework.Core.Extensions;
using Xunit;

namespace Elmevex.Apps.Framework.Core.Tests
{
    public class FormUrlEncodedConvertExtensionsTests
    {
        public class Form
        {
            [JsonPropertyName("text_json")]
            public string A { get; set; }
            [JsonProperty("newtonsoft")]
            public int B { get; set; }
            /// <summary>
            /// C carries both attributes, and the expected output shows that the System.Text.Json
            /// name "both" is used rather than the Newtonsoft one.
            /// </summary>
            [JsonPropertyName("both")]
            [JsonProperty("lost")]
            public string C { get; set; }
            /// <summary>
            /// D has no attribute, so its property name is the key.
            /// </summary>
            public string D { get; set; }
        }

        [Fact]
        public void EncodesDictionaryEntries()
        {
            string text = new Dictionary<string, object> { { "a", 1 }, { "b", "c&d e" }, { "n", null } }.ToFormUrlEncodedContent().ReadAsStringAsync().Result;
            // The "&" becomes %26 and the space becomes "+", as form encoding requires. A null
            // value leaves an empty field after "=".
            Assert.Equal("a=1&b=c%26d+e&n=", text);
        }

        [Fact]
        public void NamesPropertiesByAttributes()
        {
            string text = new Form { A = "1", B = 2, C = "x", D = "y" }.ToFormUrlEncodedContent().ReadAsStringAsync().Result;
            Assert.Equal("text_json=1&newtonsoft=2&both=x&D=y", text);
        }
    }
}
