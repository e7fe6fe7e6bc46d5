/*
 * Makes Newtonsoft serialize each property regardless of a matching bool Specified member, while
 * deserialization still sets that member to true.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Reflection;

namespace Elmevex.Apps.Framework.Core.Newtonsoft
{
    public class IgnoreGetIsSpecifiedContractResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var prop = base.CreateProperty(member, memberSerialization);
            prop.GetIsSpecified = null;
            return prop;
        }
    }
}
