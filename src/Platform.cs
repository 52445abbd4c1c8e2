using System.IO;
using UnityEngine;

/// <summary>
/// What differs between the devices: logging, the folder the game writes to and the language.
/// </summary>
public class Platform : Singleton<Platform>
{
	public static SystemLanguage systemLanguage
	{
		get { return Application.systemLanguage; }
	}

	public string writePath
	{
		get { return Application.persistentDataPath; }
	}

	public void Log(object message)
	{
		Debug.Log(message);
	}

	public void LogWarning(object message)
	{
		Debug.LogWarning(message);
	}

	public void LogError(object message)
	{
		Debug.LogError(message);
	}

	public void Assert(bool condition, string message)
	{
		if (!condition)
			LogError("Assertion failed: " + message);
	}

	/// <summary>
	/// The text of a file under the write path, or null when there is none.
	/// </summary>
	public string LoadTextFileFromWritePath(string path, bool log_missing)
	{
		string file = Path.Combine(writePath, path);
		if (File.Exists(file))
			return File.ReadAllText(file);
		if (log_missing)
			LogWarning("no file " + file);
		return null;
	}
}
