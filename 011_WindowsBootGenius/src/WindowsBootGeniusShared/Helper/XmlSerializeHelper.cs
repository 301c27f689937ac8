using System.IO;
using System.Xml.Serialization;

namespace WindowsBootGeniusShared.Helper
{
    public static class XmlSerializeHelper
    {
        /// <summary>
        /// Text that does not match T makes the serializer throw InvalidOperationException; null
        /// xml makes StringReader throw.
        /// </summary>
        public static T Deserialize<T>(string xml)
        {
            using (var reader = new StringReader(xml))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        public static string Serializer<T>(T obj)
        {
            using (var writer = new StringWriter())
            {
                // StringWriter is UTF-16, so the declaration written says encoding="utf-16".
                new XmlSerializer(typeof(T)).Serialize(writer, obj);
                return writer.ToString();
            }
        }
    }
}
