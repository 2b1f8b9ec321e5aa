using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace MiveRel.Utils
{
    /// <summary>
    /// Turns a data contract object into XML and back. The root element is named after the type, in
    /// no namespace, and object-typed members keep their runtime types.
    /// </summary>
    public static class ObjectSerializer<T>
    {
        private static readonly DataContractSerializer Serializer =
            new DataContractSerializer(typeof(T), XmlConvert.EncodeLocalName(typeof(T).Name), "");

        public static XElement ToXElement(T obj)
        {
            XDocument doc = new XDocument();
            using (XmlWriter writer = doc.CreateWriter())
            {
                Serializer.WriteObject(writer, obj);
            }
            return doc.Root;
        }

        public static T FromXElement(XElement element)
        {
            using (XmlReader reader = element.CreateReader())
            {
                return (T)Serializer.ReadObject(reader);
            }
        }

        public static T FromXml(string xml)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                return (T)Serializer.ReadObject(reader);
            }
        }
    }
}
