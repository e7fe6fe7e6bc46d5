/*
 * Thin Newtonsoft.Json helpers that serialize and deserialize with default settings when none are
 * given.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Elmevex.Apps.Framework.Core.Extensions
{
    public static class JsonConvertExtensions
    {
        public static string ToJson(this object obj, JsonSerializerSettings settings = null)
        {
            if (null == settings)
            {
                settings = new JsonSerializerSettings();
            }

            return JsonConvert.SerializeObject(obj, settings);
        }

        public static IDictionary<string, object> ToDictionnary(this object obj)
        {
            // Round-trips through JSON, so only serialized members appear and nested objects come
            // back as JObject or JArray; an object that does not serialize to a JSON object makes
            // JObject.Parse throw.
            return JObject.Parse(ToJson(obj)).ToObject<Dictionary<string, object>>();
        }

        public static T FromJson<T>(this string jsonString, JsonSerializerSettings settings = null)
        {
            if (null == settings)
            {
                settings = new JsonSerializerSettings();
            }

            return JsonConvert.DeserializeObject<T>(jsonString, settings);
        }
    }
}
