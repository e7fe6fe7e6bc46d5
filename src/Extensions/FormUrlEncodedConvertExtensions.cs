/*
 * Turns an object into form-urlencoded HTTP content: a string-keyed dictionary gives one pair per
 * entry, any other object one pair per public property. Property names follow the System.Text.Json
 * JsonPropertyName attribute first and the Newtonsoft JsonProperty attribute second, falling back
 * to the property name, and every value is converted with ToString, null staying null.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Text.Json.Serialization;

namespace Elmevex.Apps.Framework.Core.Extensions
{
    public static class FormUrlEncodedConvertExtensions
    {
        public static FormUrlEncodedContent ToFormUrlEncodedContent(this object obj)
        {
            // A null obj throws NullReferenceException here.
            Type type = obj.GetType();
            if (typeof(IDictionary<string, object>).IsAssignableFrom(type))
            {
                List<KeyValuePair<string, string>> keyValuePairs = new List<KeyValuePair<string, string>>();
                foreach (KeyValuePair<string, object> kvp in (obj as IDictionary<string, object>))
                {
                    // Nested objects and collections are not expanded; they contribute only their
                    // ToString text.
                    keyValuePairs.Add(new KeyValuePair<string, string>(kvp.Key, kvp.Value != null ? kvp.Value.ToString() : null));
                }
                return new FormUrlEncodedContent(keyValuePairs);
            }
            else
            {
                List<KeyValuePair<string, string>> keyValuePairs = new List<KeyValuePair<string, string>>();
                foreach (PropertyInfo pi in obj.GetType().GetProperties())
                {
                    string name = pi.Name;

                    JsonPropertyNameAttribute systxtJsonAttribute = pi.GetCustomAttribute<JsonPropertyNameAttribute>();

                    if (systxtJsonAttribute != null)
                    {
                        name = systxtJsonAttribute.Name;
                    }
                    else
                    {
                        //Fallback sur attribut newtonsoft
                        JsonPropertyAttribute nwtJsonAttribute = pi.GetCustomAttribute<JsonPropertyAttribute>();
                        if (nwtJsonAttribute != null)
                        {
                            name = nwtJsonAttribute.PropertyName;
                        }
                    }
                    // For example a property Id = 5 marked JsonPropertyName("id") yields the pair
                    // id=5; culture-dependent types such as decimals format with the current
                    // culture.
                    object value = type.GetProperty(pi.Name).GetValue(obj);
                    keyValuePairs.Add(new KeyValuePair<string, string>(name, value != null ? value.ToString() : null));
                }
                return new FormUrlEncodedContent(keyValuePairs);
            }
        }
    }
}
