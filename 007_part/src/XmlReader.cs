using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace ZPStudio
{
    /// <summary>
    /// Reads config tables: a root element holding one element per record, each record's public
    /// fields as child elements named like the fields.
    /// </summary>
    public static class XmlReader
    {
        /// <summary>
        /// Adds the text's records to list.
        /// </summary>
        public static void ReadXmlData<TRECORD>(string text, List<TRECORD> list) where TRECORD : new()
        {
            List<TRECORD> records = ReadXmlTest_SerializeData<TRECORD>(text, true);
            if (records != null)
            {
                list.AddRange(records);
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
    }
}
