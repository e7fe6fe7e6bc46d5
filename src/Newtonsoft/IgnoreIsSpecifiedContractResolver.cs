/*
 * Turns off Newtonsoft's handling of bool Specified members both ways: properties are written
 * regardless of the flag, and reading them leaves the Specified flags untouched.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Reflection;

namespace Elmevex.Apps.Framework.Core.Newtonsoft
{
    public class IgnoreIsSpecifiedContractResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var prop = base.CreateProperty(member, memberSerialization);
            prop.GetIsSpecified = null;
            prop.SetIsSpecified = null;
            return prop;
        }
    }
}
