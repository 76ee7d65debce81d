using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace VELRALIX
{
	/// <summary>
	/// Reads a data file line by line. "[Name]" opens an entry, which ends at the next header or at
	/// the end of the file. "#Name" is a subheader, "//" a comment, and "key&lt;TAB&gt;value" a value.
	/// </summary>
	public static class QuestParser
	{
		public static void ParseDataFile(string path, Action<string> onHeader, Action<string> onSubheader, Action<string> onComment, Action onBlankLine, Action onEntryEnd, Action<string, GameData> onKeyValue)
		{
			if (!File.Exists(path))
			{
				Debug.LogError("Data file not found: " + path);
				return;
			}

			bool inEntry = false;
			foreach (string raw in File.ReadAllLines(path))
			{
				string line = raw.Trim();
				if (line.Length == 0)
					onBlankLine();
				else if (line.StartsWith("//"))
					onComment(line.Substring(2).Trim());
				else if (line.StartsWith("[") && line.EndsWith("]"))
				{
					if (inEntry)
						onEntryEnd();
					inEntry = true;
					onHeader(line.Substring(1, line.Length - 2).Trim());
				}
				else if (line.StartsWith("#"))
					onSubheader(line.Substring(1).Trim());
				else
				{
					// A key with no tab, or nothing after it, gets an empty string.
					int tab = line.IndexOf('\t');
					if (tab < 0)
						onKeyValue(line, string.Empty);
					else
						onKeyValue(line.Substring(0, tab).Trim(), ParseValue(line.Substring(tab + 1).Trim()));
				}
			}
			if (inEntry)
				onEntryEnd();
		}

		/// <summary>
		/// An int, a float (invariant culture) or true/false becomes that type; anything else a string.
		/// </summary>
		static GameData ParseValue(string text)
		{
			int i;
			float f;
			bool b;
			if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
				return i;
			if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
				return f;
			if (bool.TryParse(text, out b))
				return b;
			return text;
		}
	}
}
