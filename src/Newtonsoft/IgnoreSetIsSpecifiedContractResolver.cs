/*
 * Keeps Newtonsoft's skip-when-Specified-is-false behavior on serialization, but deserializing a
 * property no longer sets its matching Specified member to true.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Reflection;

namespace Elmevex.Apps.Framework.Core.Newtonsoft
{
    public class IgnoreSetIsSpecifiedContractResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var prop = base.CreateProperty(member, memberSerialization);
            prop.SetIsSpecified = null;
            return prop;
        }
    }
}
