using System.Collections.Generic;
using UnityEngine;

public static class Shuffle_
{
	public static void Assert(bool condition, string message)
	{
		Platform.Instance.Assert(condition, message);
	}

	/// <summary>
	/// Seconds as minutes and seconds, "mm:ss".
	/// </summary>
	public static string FormatAsTime(float seconds)
	{
		int whole = (int)seconds;
		return string.Format("{0:00}:{1:00}", whole / 60, whole % 60);
	}

	/// <summary>
	/// Shuffles the list in place.
	/// </summary>
	public static void Shuffle<T>(this IList<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T tmp = list[i];
			list[i] = list[j];
			list[j] = tmp;
		}
	}
}
