/*
 * Reads the XML string with an XmlSerializer built for the given type and returns the result as
 * object, which the caller casts.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Torrozo.Core.Util
{
    public static class ObjectSerializer
    {
        public static object DeserializeObjectFromXml(string xml, Type type)
        {
            using (var reader = new StringReader(xml))
                return new XmlSerializer(type).Deserialize(reader);
        }
    }
}
