/*
 * Deserializes an XML string into T with XmlSerializer; a root element that does not match what
 * XmlSerializer expects for T makes Deserialize throw InvalidOperationException.
 */
using Elmevex.Apps.Framework.Core.Exceptions;
using System.IO;
using System.Xml.Serialization;

namespace Elmevex.Apps.Framework.Core.Extensions
{
    public static class XmlConvertExtensions
    {
        public static T FromXml<T>(this string xmlString)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (TextReader reader = new StringReader(xmlString))
                return (T)serializer.Deserialize(reader);
        }
    }
}
