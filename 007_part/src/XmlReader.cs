using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace ZPStudio
{
    /// <summary>
    /// Reads config tables: a root element holding one element per record, each record's public
    /// fields as child elements (or attributes) named like the fields.
    /// </summary>
    public static class XmlReader
    {
        /// <summary>
        /// Adds the text's records to list, filling each record's public fields by name from its
        /// attributes and child elements; numbers, flags, enums and comma-separated arrays are
        /// converted, unknown names are skipped.
        /// </summary>
        public static void ReadXmlData<TRECORD>(string text, List<TRECORD> list) where TRECORD : new()
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            XmlDocument document = new XmlDocument();
            document.LoadXml(text);
            if (document.DocumentElement == null)
            {
                return;
            }
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                object record = new TRECORD();
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    SetField(record, attribute.Name, attribute.Value);
                }
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (child.NodeType == XmlNodeType.Element)
                    {
                        SetField(record, child.Name, child.InnerText);
                    }
                }
                list.Add((TRECORD)record);
            }
        }

        /// <summary>
        /// The text's records as the XML serializer reads a list of them, whatever the root
        /// element is named; null for text that does not read, logged when logError is set.
        /// </summary>
        public static List<TRECORD> ReadXmlTest_SerializeData<TRECORD>(string text, bool logError = false) where TRECORD : new()
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            try
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(text);
                XmlRootAttribute root = new XmlRootAttribute(document.DocumentElement.Name);
                XmlSerializer serializer = new XmlSerializer(typeof(List<TRECORD>), root);
                using (StringReader reader = new StringReader(text))
                {
                    return (List<TRECORD>)serializer.Deserialize(reader);
                }
            }
            catch (Exception e)
            {
                if (logError)
                {
                    Logger.Error("ReadXmlTest_SerializeData " + typeof(TRECORD).Name + ": " + e.Message);
                }
                return null;
            }
        }

        private static void SetField(object record, string name, string value)
        {
            FieldInfo field = record.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public);
            if (field == null)
            {
                return;
            }
            field.SetValue(record, Convert(field.FieldType, value));
        }

        private static object Convert(Type type, string value)
        {
            if (type == typeof(string))
            {
                return value;
            }
            if (type.IsArray)
            {
                string[] parts = value.Length == 0 ? new string[0] : value.Split(',');
                Array array = Array.CreateInstance(type.GetElementType(), parts.Length);
                for (int i = 0; i < parts.Length; i++)
                {
                    array.SetValue(Convert(type.GetElementType(), parts[i].Trim()), i);
                }
                return array;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value.Trim(), true);
            }
            if (type == typeof(bool))
            {
                string v = value.Trim();
                return v == "1" || string.Equals(v, "true", StringComparison.OrdinalIgnoreCase);
            }
            if (value.Trim().Length == 0)
            {
                return Activator.CreateInstance(type);
            }
            return System.Convert.ChangeType(value.Trim(), type, CultureInfo.InvariantCulture);
        }
    }
}
