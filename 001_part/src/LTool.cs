/*
 * Turns XML text into an object of the requested type with XmlSerializer. It reports success as a
 * bool, so callers such as FileUtil.loadConfig can fall back.
 */
using System;
using System.IO;
using System.Xml.Serialization;

public class LTool
{
    /// <summary>
    /// On bad or empty text obj keeps its value and false is returned.
    /// </summary>
    public static bool OpenSerializedInfoByContent<T>(string content, ref T obj)
    {
        if (string.IsNullOrEmpty(content))
        {
            return false;
        }
        try
        {
            // Malformed XML, or text that doesn't match T, throws here or in Deserialize; the
            // catch below logs it with T's name.
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringReader reader = new StringReader(content))
            {
                object result = serializer.Deserialize(reader);
                // A null result counts as failure, so obj is left untouched.
                if (result == null)
                {
                    return false;
                }
                obj = (T) result;
            }
            return true;
        }
        catch (Exception exception)
        {
            Log.e("OpenSerializedInfoByContent " + typeof(T).Name + " : " + exception.Message);
            return false;
        }
    }
}
