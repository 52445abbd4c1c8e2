using System.Collections.Generic;

/// <summary>
/// The best survival runs, best first.
/// </summary>
public class SurvivalHighscore
{
	public class Entry
	{
		public string playerName = string.Empty;
		public int score;
	}

	public List<Entry> entries = new List<Entry>();

	/// <summary>
	/// A table never played starts with the house's runs; the entries are put in order, best first.
	/// </summary>
	public void InitHighScore()
	{
		if (entries.Count == 0)
		{
			string[] names = { "Emily", "Miles", "Neechee", "Sabbath", "Mystery" };
			for (int i = 0; i < names.Length; i++)
				entries.Add(new Entry { playerName = names[i], score = (names.Length - i) * 2000 });
		}
		entries.Sort((a, b) => b.score.CompareTo(a.score));
	}

	public int higestScore
	{
		get { return entries.Count == 0 ? 0 : entries[0].score; }
	}

	public int lowestScore
	{
		get { return entries.Count == 0 ? 0 : entries[entries.Count - 1].score; }
	}
}
