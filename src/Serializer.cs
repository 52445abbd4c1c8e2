using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// XML through XmlSerializer: files under the write path, resources, and player preferences.
/// </summary>
public static class Serializer
{
	private static string Write(object o)
	{
		XmlSerializer serializer = new XmlSerializer(o.GetType());
		using (MemoryStream stream = new MemoryStream())
		{
			using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
				serializer.Serialize(writer, o);
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	private static T Read<T>(string xml)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using (StringReader reader = new StringReader(xml))
			return (T)serializer.Deserialize(reader);
	}

	/// <summary>
	/// Reads &lt;write path&gt;/&lt;path&gt;.xml where it exists, otherwise the resource at path.
	/// </summary>
	public static T LoadXml<T>(string path)
	{
		string text = Platform.Instance.LoadTextFileFromWritePath(path + ".xml", false);
		if (text == null)
		{
			TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
			if (asset == null)
			{
				Platform.Instance.LogError("Serializer: nothing to load at " + path);
				return default(T);
			}
			text = asset.text;
		}
		return Read<T>(text);
	}

	/// <summary>
	/// Writes &lt;write path&gt;/&lt;path&gt;.xml, making its folders.
	/// </summary>
	public static void SaveXml<T>(T o, string path)
	{
		string file = Path.Combine(Platform.Instance.writePath, path + ".xml");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, Write(o));
	}

	/// <summary>
	/// The object kept under key, or null for a key never saved.
	/// </summary>
	public static T LoadPref<T>(string key) where T : class
	{
		string xml = PlayerPrefs.GetString(key, string.Empty);
		return xml.Length == 0 ? null : Read<T>(xml);
	}

	public static void SavePref<T>(string key, T o)
	{
		PlayerPrefs.SetString(key, Write(o));
	}
}
