/*
 * Loads a TextAsset from Resources by path and passes its text to the XML reader, which returns a
 * list of records of the requested type.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReflectionUtils//反射和序列化转换相关方法的封装
{
    public static List<TRECORD> ReadXmlTest_SerializeData<TRECORD>(string filename) where TRECORD : new()
    {
        TextAsset txtAsset;
        txtAsset = Resources.Load(filename, typeof(TextAsset)) as TextAsset;
        return ZPStudio.XmlReader.ReadXmlTest_SerializeData<TRECORD>(txtAsset.text, true);
    }
}
