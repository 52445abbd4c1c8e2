/*
 * Parses the options, starts the game with a data directory (a new empty one under the temp path
 * unless --data is given), then passes each line of the file or standard input to Game.Command.
 * Non-blank lines that are not # comments are echoed with "> " before their output, and a line
 * reading quit ends the run early.
 */
using System;
using System.IO;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		/// <summary>
		/// dotnet run --project example -- [--data DIR] [--verbose] [--editor] [--platform NAME]
		/// [--language NAME] [FILE]: plays the commands of FILE, or of standard input, from the game's start.
		/// </summary>
		public static int Main(string[] args)
		{
			string data = null, file = null;
			bool verbose = false, editor = false;
			RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
			SystemLanguage language = SystemLanguage.English;
			for (int i = 0; i < args.Length; i++)
			{
				// --data, --platform and --language consume the next argument; Enum.Parse throws
				// on an unknown name. Any other argument is taken as the file, so the last one
				// wins.
				if (args[i] == "--data") data = args[++i];
				else if (args[i] == "--verbose") verbose = true;
				else if (args[i] == "--editor") editor = true;
				else if (args[i] == "--platform") platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i]);
				else if (args[i] == "--language") language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[++i]);
				else file = args[i];
			}
			if (data == null)
				data = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
			// Log lines print only with --verbose, except those starting with "Error", which print
			// either way.
			Debug.output = line => { if (verbose || line.StartsWith("Error")) Console.WriteLine("log: " + line); };
			Game.Start(Path.GetFullPath(data), platform, editor, language);
			TextReader input = file == null ? Console.In : new StreamReader(file);
			string line;
			while ((line = input.ReadLine()) != null)
			{
				if (line.Trim() == "quit") break;
				if (line.Trim().Length > 0 && !line.TrimStart().StartsWith("#")) Console.WriteLine("> " + line.Trim());
				Console.Write(Game.Command(line));
			}
			return 0;
		}
	}
}
