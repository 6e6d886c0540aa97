using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// 1.先定义如下类
///    [Serializable]
///	   public class TestData : object
///	   {
///	   	public int ID;
///	   	public string Name;
///	   	public string NickName;
///	   	public void Init(int id,string name,string nickName)
///	   	{
///	   		this.ID = id;
///	   		this.Name = name;
///	   		this.NickName = nickName;
///	   	}
///	   }
///2.你需要先将数据序列化到文件  
/// TestData data = new TestData();
/// data.Init(2001,"喜羊羊","Shy");
/// DataSerializeManager.SaveToFile("d://test.bytes",data);
/// AssetDatabase.Refresh();
/// 
/// 3.然后读取文件的数据
/// TestData data = (TestData)DataSerializeManager.LoadFromFile<TestData>("test.bytes");
/// Debug.Log(data.Name);
/// </summary>
public static class DataSerializeManager
{
	/// <summary>
	/// 通过资源路径加载数据
	/// </summary>
	/// <param name="filePath"></param>
	/// <returns></returns>
	public static object LoadFromFile<T>(string filePath)
	{
		BinaryFormatter serializer = new BinaryFormatter();

		// filePath is a Resources path, not a disk path; the asset must be a TextAsset holding the
		// binary data.
		TextAsset _text = Resources.Load(filePath, typeof(TextAsset)) as TextAsset;
		if (_text != null)
		{
			using (MemoryStream stream = new MemoryStream(_text.bytes))
			{
				// Throws on data that is not a serialized T; the cast is checked here even though
				// the return type is object.
				var _data = (T)serializer.Deserialize(stream);
				stream.Close();
				return _data;
			}
		}
		// Returns null for reference types when the asset is not found.
		return default(T);
	}

	/// <summary>
	/// 将数据序列化到文件
	/// </summary>
	/// <param name="filePath"></param>
	/// <returns></returns>
	public static void SaveToFile<T>(string filePath, T data)
	{
		// FileMode.Create overwrites an existing file; filePath is a disk path here, unlike
		// LoadFromFile.
		using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
		{
			BinaryFormatter serializer = new BinaryFormatter();
			serializer.Serialize(fs, data);
			fs.Close();
		}
	}
}
