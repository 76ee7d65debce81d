/*
 * Drives the whole scene through Harness and Program for the quest, datalog and settings tests,
 * and calls QuestParser and GameData directly for the data rules. Waiting nine seconds of game
 * time after a build lets the opening run, which is when the quest starts. The settings test
 * overwrites the real settings file and restores its bytes in a finally block, so a failed assert
 * still leaves the file as it was. The parser test records every callback of ParseDataFile in
 * order, so one list checks both the values and the sequence of calls.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using VELRALIX;
using Xunit;

/// <summary>
/// Jobs 13 quests, 14 datalogs and 17 settings, and the data rules they rest on.
/// </summary>
public class DataTests
{
	/// <summary>
	/// Joins the two Paths constants into the file that a build reads its settings from; the
	/// settings test writes and restores this file.
	/// </summary>
	const string SettingsFile = Paths.ResourcesPath + Paths.SettingsPath;

	[Fact]
	public void QuestStartsIsListedOnThePhabletAndCompletesWhenTheKeyIsTaken()
	{
		// Built without the nine-second wait, so the quest is still Inactive when first read.
		Harness.Build();
		Quest q = QuestManager.ii.GetQuest("FindKey");
		Assert.Equal("Inactive", q.State);
		Program.Wait(9);
		Assert.Equal("Started", q.State);
		Assert.Contains(q, Phablet.ii.questList);
		Assert.Equal("Find the key", Scene.Find("QuestList").GetComponentInChildren<Text>().text);

		ActionTestsHelp.TakeKey();
		// Taking the key fulfils the KeyFound condition, which moves the quest to Completed and
		// ends its description with the found line.
		Assert.True((bool)q.FullfilledConditions["KeyFound"]);
		Assert.Equal("Completed", q.State);
		Assert.EndsWith("I found a key.", q.Description);
	}

	[Fact]
	public void QuestEndTagEndsTheQuest()
	{
		Harness.Start();
		Program.RunScript("<QuestEnd(FindKey)>");
		Program.Wait(0.5f);
		Assert.Equal("Completed", QuestManager.ii.GetQuest("FindKey").State);
	}

	[Fact]
	public void ConsoleDatalogOpensInTheReaderIsReadClosedAndListedOnThePhablet()
	{
		Harness.Build();
		// The build loads three datalogs before any is received.
		Assert.Equal(3, DataLogController.ii.datalogList.Count);
		Program.Wait(9);
		// Calls ReceiveDatalog as the inspector would; index 0 is the log the later asserts read
		// as LOG001.
		Program.Inspector("ReceiveDatalog", new[] { "0" });
		Program.Wait(1);
		DataLogGUI reader = DataLogGUI.ii;
		Assert.Equal(DataLogGUI.States.open, reader.state);
		Assert.Equal("Welcome aboard", reader.titleField.text);
		Assert.Equal("Welcome to the newsroom.\nYour interview starts soon.", reader.bodyField.text);
		Assert.True(DataLogController.ii.GetDatalog("LOG001").WasRead);
		Assert.Equal("Welcome aboard", Scene.Find("DatalogList").GetComponentInChildren<Text>().text);

		Program.Button("DatalogClose");
		Program.Wait(1);
		Assert.Equal(DataLogGUI.States.closed, reader.state);
		Assert.False(reader.canvas.enabled);
	}

	/// <summary>At start the sliders show the saved settings and apply them; the slider
	/// stores an int, closing the phablet saves it and the next start hides the subtitles.</summary>
	[Fact]
	public void SettingsAreShownAndAppliedAtStartAndSavedOnClosingThePhablet()
	{
		Harness.Build();
		// The raw bytes are kept so the finally block puts the file back exactly, whatever the
		// test wrote.
		byte[] original = File.ReadAllBytes(SettingsFile);
		try
		{
			// Tab-separated key and value lines under a [Settings] header, the layout the parser
			// test also reads.
			File.WriteAllText(SettingsFile, "[Settings]\nShowSubtitles\ttrue\nFontSize\t20\nFontType\t0\n");
			// Builds again so the start reads this file: font size 20, and true shows on the
			// slider as 1.
			Harness.Build();
			Slider subtitles = Scene.Get<Slider>("SubtitlesSlider");
			Assert.Equal(20, ActorSpeech.ii.ActorSpeechTextUI.fontSize);
			Assert.Equal(1, subtitles.value);
			Assert.True(ActorSpeech.ii.ActorSpeechTextUI.enabled);
			// Opening and closing the phablet is what saves; the slider set to 0 in between is the
			// value written.
			Program.Inspector("TogglePhablet", new string[0]);
			Program.Wait(1);
			subtitles.value = 0;
			Program.Inspector("TogglePhablet", new string[0]);
			Program.Wait(1);

			// A third build reads the saved file, so subtitles start hidden and the slider shows
			// 0.
			Harness.Build();
			Assert.False(ActorSpeech.ii.ActorSpeechTextUI.enabled);
			Assert.Equal(0, Scene.Get<Slider>("SubtitlesSlider").value);
		}
		finally
		{
			File.WriteAllBytes(SettingsFile, original);
		}
	}

	[Fact]
	public void ParserReadsHeadersSubheadersAndTypedValuesAndSkipsAMissingFile()
	{
		string path = Path.GetTempFileName();
		// A // line gives no value, [A] and [B] start headers and #Conditions a subheader; a tab
		// splits key from value, and e with no tab gives an empty STRING. The types follow the
		// text: 3 and -2 are INT, 1.5 FLOAT, True a BOOL printed as true.
		File.WriteAllText(path, "// note\n[A]\n#Conditions\ni\t3\nf\t1.5\nb\tTrue\ns\tThe end.\ne\n\n[B]\nx\t-2\n");
		var seen = new List<string>();
		try
		{
			// The end callback fires once per header section, before the next header and again at
			// the end of the file.
			QuestParser.ParseDataFile(path, h => seen.Add("[" + h + "]"), s => seen.Add("#" + s), c => { }, () => { },
				() => seen.Add("end"), (k, v) => seen.Add(k + "=" + v.Type + ":" + v));
		}
		finally
		{
			File.Delete(path);
		}
		Assert.Equal(new[] { "[A]", "#Conditions", "i=INT:3", "f=FLOAT:1.5", "b=BOOL:true", "s=STRING:The end.", "e=STRING:",
			"end", "[B]", "x=INT:-2", "end" }, seen);

		// The file was deleted in the finally block, so this call finds nothing: no callback fires
		// and the list keeps its 11 entries.
		QuestParser.ParseDataFile(path, h => seen.Add(h), s => seen.Add(s), c => seen.Add(c), () => seen.Add(""), () => seen.Add(""), (k, v) => seen.Add(k));
		Assert.Equal(11, seen.Count);
	}

	/// <summary>Text read from a file or a script converts to a bool, and compares with a bool by
	/// its truth (ActorSpeech and the quest conditions).</summary>
	[Theory]
	[InlineData("True", true)]
	[InlineData("1", true)]
	[InlineData("no", false)]
	public void TextConvertsToABoolAndEqualsTheBoolOfItsTruth(string text, bool truth)
	{
		// Implicit conversion from text: True and 1 read as true, no as false.
		GameData data = text;
		Assert.Equal(truth, (bool)data);
		// Comparing with a bool GameData goes by truth, whichever side each operand is on.
		Assert.Equal(truth, data == (GameData)true);
		Assert.Equal(!truth, (GameData)false == data);
	}

	[Fact]
	public void NumbersConvertFromTextCompareByValueAndAddAnInt()
	{
		// The text 3 converts to the int 3 and compares equal to it; adding 2 gives an INT that
		// prints 5, and subtracting 2 gives 1.
		GameData three = "3";
		Assert.Equal(3, (int)three);
		Assert.Equal(1.5f, (float)(GameData)"1.5");
		Assert.True(three == 3);
		Assert.True(three != 4);
		Assert.True((GameData)3 == three);
		// Two different strings compare unequal.
		Assert.True((GameData)"a" != (GameData)"b");
		GameData sum = three + 2;
		Assert.Equal(DATA_TYPE.INT, sum.Type);
		Assert.Equal("5", sum.ToString());
		Assert.Equal(1, (int)(three - 2));
	}
}
