using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
using Vexe.Runtime.Types;

namespace VELRALIX
{
	/// <summary>
	/// The player's options. Settings are read from the settings file at start and written back by
	/// SaveOptions. Keys: ShowSubtitles, FontSize, FontType.
	/// </summary>
	public class GameOptions : BaseBehaviour
	{
		private static GameOptions _ii = null;
		public static GameOptions ii
		{
			get
			{
				if(_ii==null)
				{
					_ii = (GameOptions) FindObjectOfType(typeof(GameOptions));
				}
				return _ii;
			}
		}

		/// <summary>
		/// A script's Examine stops the player's walk first.
		/// </summary>
		public bool stopMovementWhenTalking = true;

		public DataContainer Settings = new DataContainer("Settings");

		const string path = Paths.ResourcesPath + Paths.SettingsPath;

		void Awake()
		{
			PCParser.ParseDataFile(path, h => { }, () => { }, () => { }, (key, value) => Settings[key] = value);
		}

		/// <summary>
		/// Writes Settings back in the file's format, as one [Settings] entry.
		/// </summary>
		public void SaveOptions()
		{
			string text = "[Settings]\n";
			foreach (KeyValuePair<string, GameData> setting in Settings)
				text += setting.Key + "\t" + setting.Value + "\n";
			File.WriteAllText(path, text);
		}

		/// <summary>
		/// Gives the chosen font (FontType, an index into Defaults.Fonts) and FontSize to the texts of
		/// the buttons made at run time: the quest list and the private message lists. An index with
		/// no font keeps each text's font.
		/// </summary>
		public void UpdateFonts()
		{
			Font font = Defaults.ii.Fonts.ValueOrDefault((int)Settings["FontType"]);
			List<Text> texts = new List<Text>();
			QuestTabletUIManager quests = (QuestTabletUIManager) FindObjectOfType(typeof(QuestTabletUIManager));
			if (quests != null)
				texts.AddRange(quests.leftButtonPanel.transform.GetComponentsInChildren<Text>(true));
			if (PmUIPopulator.ii != null)
			{
				texts.AddRange(PmUIPopulator.ii.leftButtonPanel.transform.GetComponentsInChildren<Text>(true));
				texts.AddRange(PmUIPopulator.ii.rightButtonPanel.transform.GetComponentsInChildren<Text>(true));
			}
			foreach (Text t in texts)
			{
				if (font != null)
					t.font = font;
				t.fontSize = (int)Settings["FontSize"];
			}
		}
	}
}
