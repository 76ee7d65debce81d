using System;

namespace VELRALIX
{
	/// <summary>
	/// Reads a data file of the QuestParser format with no subheaders (datalogs, settings).
	/// Subheader and comment lines are skipped.
	/// </summary>
	public static class PCParser
	{
		public static void ParseDataFile(string path, Action<string> onHeader, Action onBlankLine, Action onEntryEnd, Action<string, GameData> onKeyValue)
		{
			QuestParser.ParseDataFile(path, onHeader, s => { }, s => { }, onBlankLine, onEntryEnd, onKeyValue);
		}
	}
}
