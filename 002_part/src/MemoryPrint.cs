/*
 * Builds memory reports for every loaded object of a given Unity type, found with
 * Resources.FindObjectsOfTypeAll. Each entry records the object's runtime size in KB, its instance
 * id and name, and whether an earlier instance has the same name. A Total entry is added and the
 * list is sorted largest first. In the Windows editor the report is written as XML; on other
 * platforms it is written as padded text lines. An on-screen button calls the parameterless
 * DoPrint.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

[System.Serializable]
public class MemPrintInfo
{
	/// <summary>
	/// The summary row leaves id at 0 and uses the name "Total".
	/// </summary>
	public long id;
	public float size;
	public string name;
	public bool isReapt;	
}

public class MemoryPrinter : MonoBehaviour {
	public bool IsPrintTexture = true;
	public bool IsPrintAnimationClip;
	public bool IsPrintAudioClip;
	public bool IsPrintMesh;
	public bool IsPrintMaterial;
	public bool IsPrintGameObject;
	public Rect btnRect = new Rect(100, 100, 130, 100);

	static System.Comparison<MemPrintInfo> sizeComparison;
	void OnGUI()
	{
		if (GUI.Button(btnRect, "PrintMemory"))
		{
			DoPrint();
		}
	}
	void DoPrint()
	{ 
	}	
	void DoPrint(string filename,System.Type type)
	{
		// Mobile players write under persistentDataPath; every other platform writes to a Log
		// folder inside dataPath.
		string fullPath = (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
							? Application.persistentDataPath + "/" + filename
							: Application.dataPath + "/Log/" + filename;
		
		string directory = Path.GetDirectoryName(fullPath);
		if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
		{
			Directory.CreateDirectory(directory);
		}
		// An existing file stops the method, so each filename is written at most once.
		if (File.Exists(fullPath)) 
		{
			return;
		}
		
		List<MemPrintInfo> list = GetMemInfoList(type);
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			using (TextWriter tw = new StreamWriter(fullPath))
			{
				XmlSerializer x= new XmlSerializer( typeof(List<MemPrintInfo>));
				x.Serialize(tw, list);
				tw.Close();
			}
		}
		else
		{
			using (StreamWriter sw = File.CreateText(fullPath))
			{
				sw.BaseStream.Seek(0, SeekOrigin.End);
				sw.Write("\r\n--------------------------------------------------------------------------------------\r\n");
				foreach (MemPrintInfo item in list)
				{
					// For example, a size of 2.0 KB prints as "000002.0000", and the id is padded
					// to 10 characters.
					sw.Write("size={0}KB,   id={1},   name={2},   repeat={3}\r\n", "" + item.size.ToString("000000.0000"), "" + item.id.ToString().PadRight(10), "" + item.name.PadRight(32), item.isReapt);
				}
				sw.Flush();
				sw.Close();
			}
		}
	}
	List<MemPrintInfo> GetMemInfoList(System.Type type)
	{
		List<MemPrintInfo> list = new List<MemPrintInfo>();
		float total = 0f;
		Object[] objs = Resources.FindObjectsOfTypeAll(type);
		foreach (Object obj in objs)
		{
			MemPrintInfo item = new MemPrintInfo();
			// Bytes are divided by 1024, so 2048 bytes gives 2.0 KB.
			item.size = Profiler.GetRuntimeMemorySize(obj) / 1024f;
			item.name = obj.name;
			item.id = obj.GetInstanceID();
			// Only later duplicates are flagged, because the search covers items already added.
			// The first instance with a given name stays false.
			item.isReapt = list.Find(o => o.name == item.name && o.id != item.id) == null ? false : true;
			
			list.Add(item);
			total += item.size;
		}
		MemPrintInfo itemSummary = new MemPrintInfo();
		itemSummary.size = total;
		itemSummary.name = "Total";
		
		list.Add(itemSummary);
		// This sorts in descending order by size. Sizes are added into total, so Total is at least
		// as large as any entry.
		list.Sort(delegate(MemPrintInfo x, MemPrintInfo y)
		{
			if (x.size > y.size) return -1;
			else if (x.size < y.size) return 1;
			else return 0;
		} );
		return list;
	}
}
