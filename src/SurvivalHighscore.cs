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
	/// Puts the entries in order, best first.
	/// </summary>
	public void InitHighScore()
	{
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
