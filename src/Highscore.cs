/*
 * Keeps per-level best results in a dictionary keyed by level path, made XML-serializable by a
 * nested dictionary type that writes and reads item, key and value elements. Setters keep the best
 * value seen: the highest score, the lowest nonzero time, and a perfect flag that is only ever
 * set. Per-chapter figures load the chapter for a level's major number and look up each of its
 * level paths, while TotalScore sums every stored entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using System.Linq;

public class Highscore {
	
	[XmlRoot("dictionary")]
	public class SerializableDictionary<TKey, TValue>
			: Dictionary<TKey, TValue>, IXmlSerializable
	{
	#region IXmlSerializable Members
		public System.Xml.Schema.XmlSchema GetSchema() {
			return null;
		}
	
		/// <summary>
		/// Expects the element layout WriteXml produces; Add throws on a repeated key, and an empty
		/// element yields an empty dictionary.
		/// </summary>
		public void ReadXml(System.Xml.XmlReader reader) {
			var keySerializer = new XmlSerializer(typeof(TKey));
			var valueSerializer = new XmlSerializer(typeof(TValue));

			var wasEmpty = reader.IsEmptyElement;
			reader.Read();
			if (wasEmpty)
				 return;

			// Stops at the dictionary's own end element, which the ReadEndElement after the loop
			// then consumes.
			while (reader.NodeType != System.Xml.XmlNodeType.EndElement) {
				reader.ReadStartElement("item");

				reader.ReadStartElement("key");
				TKey key = (TKey)keySerializer.Deserialize(reader);
				reader.ReadEndElement();
				reader.ReadStartElement("value");
				TValue value = (TValue)valueSerializer.Deserialize(reader);
				reader.ReadEndElement();
			
				this.Add(key, value);
				
				reader.ReadEndElement();
				reader.MoveToContent();
			}
			reader.ReadEndElement();
		}
	
		/// <summary>
		/// Writes only the items; the enclosing element is written by the XmlSerializer that calls
		/// this.
		/// </summary>
		public void WriteXml(System.Xml.XmlWriter writer) {
			var keySerializer = new XmlSerializer(typeof(TKey));
			var valueSerializer = new XmlSerializer(typeof(TValue));
	
			foreach (TKey key in this.Keys) {
				writer.WriteStartElement("item");
	
				writer.WriteStartElement("key");
				keySerializer.Serialize(writer, key);
				writer.WriteEndElement();
	
				writer.WriteStartElement("value");
				TValue value = this[key];
				valueSerializer.Serialize(writer, value);
				writer.WriteEndElement();
				
				writer.WriteEndElement();
			}
		}
	#endregion
	}
	
	public SerializableDictionary< string, ScoreInfo > entries = new SerializableDictionary< string, ScoreInfo >();

	public class ScoreInfo
	{
		[XmlAttribute]public string __level_name; // heuristic, that is good for debugging
		[XmlAttribute]public int score;
		[XmlAttribute]public float  time;
		[XmlAttribute]public bool perfect = false;
	};

	public int GetScore(string level_name)
	{
		if(	entries.ContainsKey(level_name) == false)
			return 0;
		return entries[level_name].score;
	}
	public float GetTime(string level_name)
	{
		if(	entries.ContainsKey(level_name) == false)
			return 0;
		return entries[level_name].time;
	}
	
	public void SetScore(string level_name, int score)
	{
		// Keeps the higher score, so a worse run never lowers a stored best.
		if(entries.ContainsKey(level_name))
			entries[level_name].score = Mathf.Max(entries[level_name].score, score);
		else
		{
			entries[level_name] = new ScoreInfo();
			entries[level_name].score = score;
		}
	}
	
	public void SetTime(string level_name, float time)
	{
		if(entries.ContainsKey(level_name))
			entries[level_name].time = entries[level_name].time != 0 ? Mathf.Min(entries[level_name].time, time) : time;
		else
		{
			entries[level_name] = new ScoreInfo();
			entries[level_name].time = time;
		}
	}
	
	public void SetPerfect(string level_name)
	{
		if(entries.ContainsKey(level_name) == false) 
			entries[level_name] = new ScoreInfo();
		entries[level_name].perfect = true;
	}
	
	public bool IsPerfect(string level_name)
	{
		if(	entries.ContainsKey(level_name) == false)
			return false;
		return entries[level_name].perfect;
	}
	
	public float PercentPerfect(LevelBehaviour level){
		Models.Chapter chapter = Models.Chapter.Load(level.level_meta_data.major);
		float total = 0;
		float perfects = 0;
		foreach(Models.Chapter.Level l in chapter.levels){
			if(IsPerfect(l.path)) {
				perfects ++;
			}
			
			total ++;
		}
		// An empty chapter gives 0/0, which is NaN in float arithmetic.
		return perfects/total;
	}
	
	public int ScoreForCity(LevelBehaviour level){
		Models.Chapter chapter = Models.Chapter.Load(level.level_meta_data.major);
		int score = 0;
		foreach(Models.Chapter.Level l in chapter.levels){
			score += GetScore(l.path);
		}
		return score;
	}
	
	public int TotalScore() {
		int score = 0;
		// Counts every stored key, including levels outside any loaded chapter.
		foreach(string k in entries.Keys){
			score += GetScore(k);
		}
		return score;
	}
	
	public void Print()
	{
		foreach(var e in entries.Keys)
		{
			Platform.Instance.Log(e + " " + entries[e].score + " " + entries[e].time);
		}
	}
}
