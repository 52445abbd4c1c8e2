/*
 * Buffers timestamped log lines in memory under a name and appends them to "<name>.log.txt" under
 * the platform write path; both steps do nothing in release builds.
 */
using UnityEngine;
using System.Collections.Generic;

using System.IO;

public class LogUtil
{
	public class Entry
	{
		public string text;
		/// <summary>
		/// Stamped with Time.time when the entry is created, not when it is written.
		/// </summary>
		public float time = Time.time;
		
		public Entry(string t)
		{
			text = t;
		}
	}
	
	static Dictionary<string, List<Entry> > entries = new Dictionary<string, List<Entry> >();
	
	public static void Add( string name, string text){
		if(Singleton<GlobalSettings>.Instance.is_release_build)
			return; // no logging in release builds
		
		if(text.Length == 0)
			return;
		
		if(entries.ContainsKey(name) == false)
			entries[name] = new List<Entry>();
		
		entries[name].Add(new Entry(text));
	}
	
	public static void Write(bool clear)
	{
		foreach(string name in entries.Keys)
		{
			Write(name, clear);
		}
	}
	
	public static void Write(string name, bool clear)
	{
		if(Singleton< GlobalSettings >.Instance.is_release_build)
			return; // no logging in release builds
		
		if(entries.ContainsKey(name) == false)
			return;
		
		string text = string.Empty;
		foreach( Entry entry in entries[name] )
		{
			// Each entry becomes one line such as "12.5: jumped".
			text += "" + entry.time + ": " + entry.text + "\r\n";
		}		
		
		string log_file_path = Singleton< Platform >.Instance.writePath;
		string local_file_path = log_file_path + "/"+name+".log.txt";
		string directory_name = Path.GetDirectoryName( local_file_path );
		
		if (!Directory.Exists( directory_name ))
		{
			Directory.CreateDirectory( directory_name );
		}
		
		// Opened in append mode, so lines from earlier writes stay in the file.
		TextWriter writer = new StreamWriter( local_file_path, true );
		writer.Write( text );
		writer.Close();
		
		if(clear)
		{
			// Only the list is emptied and the key is never removed, so Write(bool) can keep
			// enumerating the dictionary.
			entries[name].Clear();
		}
	}
};
