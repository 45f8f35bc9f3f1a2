// Helper of the CFDI model replacement (stubs/CFDLib): the XmlSerializer loading shared by the replacements of the
// maker's CFDLib/Guardata CFDI classes (cfdv3_2/cfdv3_3 Comprobante, Nómina 1.1/1.2 entities). Not a type of the
// maker's libraries; internal.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace CFDLib
{
    internal static class CLS_XmlSat
    {
        private static readonly Dictionary<Type, XmlSerializer> serializers = new Dictionary<Type, XmlSerializer>();

        private static XmlSerializer For(Type type)
        {
            lock (serializers)
            {
                XmlSerializer serializer;
                if (!serializers.TryGetValue(type, out serializer))
                {
                    serializer = new XmlSerializer(type);
                    serializers.Add(type, serializer);
                }
                return serializer;
            }
        }

        /// <summary>Reads an object of type T from XML text (a leading byte-order mark is ignored).</summary>
        public static T FromString<T>(string xml)
        {
            if (xml == null) throw new ArgumentNullException("xml");
            using (StringReader text = new StringReader(xml.TrimStart('\uFEFF')))
            using (XmlReader reader = XmlReader.Create(text))
                return (T)For(typeof(T)).Deserialize(reader);
        }

        /// <summary>Reads an object of type T from an XML file (encoding taken from the file).</summary>
        public static T FromFile<T>(string fileName)
        {
            using (XmlReader reader = XmlReader.Create(fileName))
                return (T)For(typeof(T)).Deserialize(reader);
        }

        /// <summary>Reads an object of type T from an element of a loaded document (e.g. a Complemento.Any item).</summary>
        public static T FromNode<T>(XmlNode node)
        {
            if (node == null) throw new ArgumentNullException("node");
            using (XmlNodeReader reader = new XmlNodeReader(node))
                return (T)For(typeof(T)).Deserialize(reader);
        }
    }
}
