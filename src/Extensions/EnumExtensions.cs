using System;
using System.ComponentModel;

namespace Elmevex.Apps.Framework.Core.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The constraint only requires a struct, so a non-enum struct compiles but throws
        /// ArgumentException at runtime.
        /// </summary>
        public static string GetDescription<T>(this T enumerationValue)
            where T : struct
        {
            var type = enumerationValue.GetType();
            if (!type.IsEnum)
            {
                throw new ArgumentException("EnumerationValue must be of Enum type", "enumerationValue");
            }

            //Tries to find a DescriptionAttribute for a potential friendly name
            //for the enum
            var name = Enum.GetName(type, enumerationValue);
            // GetName returns null when the value is not a single defined member, such as a
            // combined flag or an undefined cast, so the method falls back to ToString.
            if (name != null)
            {
                var field = type.GetField(name);
                if (field != null)
                {
                    var attr = Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;

                    if (attr != null)
                    {
                        //Pull out the description value
                        return attr.Description;
                    }
                }
            }
            //If we have no description attribute, just return the ToString of the enum
            return enumerationValue.ToString();
        }
    }
}
