/*
 * Loads the "data/prefabId" XML resource into a list of XMLPrefab records when Instance is first
 * used. Lookups match pool plus index, or pool plus path, by linear scan and return the first
 * match or null. GetPrefabList returns a copy of the list, so adding or removing entries leaves
 * the cache intact. DestoryInstance drops the cache, and the next Instance access reloads it.
 */
using UnityEngine;
using ZPStudio;
using System.Collections.Generic;

public class XMLManager
{
	private List<XMLPrefab> prefabList = new List<XMLPrefab>();
	
	#region 单例类
	private static XMLManager mInstance = null;
	public static XMLManager Instance
	{
		get
		{
			if(null == mInstance)
			{
				mInstance = new XMLManager();
				mInstance.Initalize();
			}
			return mInstance;
		}
	}

	private XMLManager(){}
	
	public static void DestoryInstance()
	{
		if(null != mInstance)
		{
			mInstance.prefabList.Clear();
			mInstance = null;
		}
	}
	#endregion
	
	private void Initalize()
	{
		prefabList.Clear();
		ReadXmlData<XMLPrefab>("data/prefabId", prefabList);
	}
	
	public XMLPrefab GetXMLPrefab(string pool, int id)
	{
		foreach(XMLPrefab xml in prefabList)
		{
			if(xml.pool == pool && xml.index == id)
			{
				return xml;
			}
		}
		
		return null;
	}
	
	public XMLPrefab GetXMLPrefab(string pool, string name)
	{
		foreach(XMLPrefab xml in prefabList)
		{
			if(xml.pool == pool && xml.path == name)
			{
				return xml;
			}
		}
		
		return null;
	}
	
	public List<XMLPrefab> GetPrefabList()
	{
		return new List<XMLPrefab>(prefabList);
	}
	
	public static void ReadXmlData<TRECORD>(string filename, List<TRECORD> listRecord) where TRECORD : new()
	{	
		// Resources.Load gives null for a missing asset, and file.text then throws.
		TextAsset file = Resources.Load(filename, typeof(TextAsset)) as TextAsset;
		XmlReader.ReadXmlData<TRECORD>(file.text, listRecord);
	}
}

public class XMLPrefab
{
	public string pool;
	public int index;
	public string path;
}
