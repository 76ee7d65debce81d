/*
 * Xunit tests that start the game through Harness.Start and then drive it from outside, by running
 * script text, pressing debug-console buttons through Program.Inspector, pointing, clicking and
 * waiting simulated seconds, before asserting on scene objects, quests, speech, music and rooms.
 * Most assertions come after a Program.Wait, because scripts, speech, music fades and walks
 * advance only as time passes; the UpdateQuest and SetProperty console buttons are checked with no
 * wait at all.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VELRALIX;
using Xunit;

/// <summary>
/// Jobs 12 scripts, 18 save and load, 20 music and 22 the debug console's buttons (ReceiveDatalog
/// and TogglePhablet are pressed in DataTests).
/// </summary>
public class ScriptTests
{
	/// <summary>
	/// Empty argument list for console buttons that take no arguments, such as SaveGame and
	/// LoadGame.
	/// </summary>
	static readonly string[] None = new string[0];

	/// <summary>
	/// Looks the object up by name on each call, so an assertion reads its state after the script
	/// has changed it.
	/// </summary>
	static ObjectStates State(string name)
	{
		return Scene.Get<InteractiveObject>(name).State;
	}

	[Fact]
	public void ScriptSpeaksAsItsActorWithVariablesAndRunsLinesByRunCountAndQuestTags()
	{
		Harness.Start();
		Room room = RoomManager.ii.ActiveRoom;
		InteractiveObject globe = Scene.Get<InteractiveObject>("Globe");
		globe.Properties["Color"] = "blue";
		// %Color comes from the globe's Properties, while %Size has no entry and stays as literal
		// text. The [1] line sets Count to 1 and the [2] line does not run, so += 1 makes Count 2:
		// the == 2 line hides Radio and the == 5 line leaves Lamp alone.
		new Script
		{
			useFile = false, callerAction = room, callerBaseObject = globe,
			scriptText = "::Editor:: The globe is %Color, %Size.\n[1] [FindKey.P.Count = 1]\n[2] [FindKey.P.Count = 5]\n"
				+ "[FindKey.P.Count += 1]\n[FindKey.P.Count == 2] <SetState(Radio, Hidden)>\n[FindKey.P.Count == 5] <SetState(Lamp, Hidden)>\n[1^]"
		}.Begin();
		Program.Wait(0.2f);
		Text speech = ActorSpeech.ii.ActorSpeechTextUI;
		Assert.Equal("The globe is blue, %Size.", speech.text.Trim());
		Assert.Equal(Color.yellow, speech.color);

		Program.Wait(6);
		Assert.True(QuestManager.ii.GetQuest("FindKey").Properties["Count"] == 2);
		Assert.Equal(ObjectStates.Hidden, State("Radio"));
		Assert.Equal(ObjectStates.Interactive, State("Lamp"));
		// Running a script with the room as its caller does not raise the room's ExecutionCount.
		Assert.Equal(0, room.ExecutionCount);
	}

	[Fact]
	public void FullfilledTagsReadAndWriteTheQuestsFullfilledConditions()
	{
		Harness.Start();
		// F tags write FullfilledConditions, not Properties: 1 plus 2 gives 3, so the == 3 test
		// passes and Radio is hidden.
		Program.RunScript("[FindKey.F.Seen = 1]\n[FindKey.F.Seen += 2]\n[FindKey.F.Seen == 3] <SetState(Radio, Hidden)>");
		Program.Wait(1);
		Quest q = QuestManager.ii.GetQuest("FindKey");
		Assert.True(q.FullfilledConditions["Seen"] == 3);
		Assert.False(q.Properties.ContainsKey("Seen"));
		Assert.Equal(ObjectStates.Hidden, State("Radio"));

		// An [else] with no test before it runs; a line runs only when every tag
		// passes, and its [else] when one fails.
		Program.RunScript("[else] <SetState(Lamp, Hidden)>\n[FindKey.F.Seen == 3] [FindKey.F.Seen == 4] <SetState(Globe, Hidden)>\n[else] <SetState(Desk, Hidden)>");
		Program.Wait(1);
		Assert.Equal(ObjectStates.Hidden, State("Lamp"));
		Assert.Equal(ObjectStates.Interactive, State("Globe"));
		Assert.Equal(ObjectStates.Hidden, State("Desk"));
	}

	[Fact]
	public void ExaminingAnObjectRunsItsObjectEventCutscene()
	{
		Harness.Start();
		// Another object's events don't run the window's.
		Scene.Get<InteractiveObject>("Desk").GenerateEvents = true;
		// With GenerateEvents on, the desk is examined and its output skipped, and the message
		// title still does not read Window.
		ActionTestsHelp.Do("Desk", "Examine");
		ActionTestsHelp.Skip();
		Assert.NotEqual("Window", Scene.Get<Text>("MessageTitle").text);
		Harness.Click("Window");
		Program.Button("Examine");
		// The window's cutscene is delayed: its title is not set after 0.1 seconds but is set once
		// 0.5 seconds have passed.
		Program.Wait(0.1f);
		Assert.NotEqual("Window", Scene.Get<Text>("MessageTitle").text);
		Program.Wait(0.4f);
		Assert.Equal("Window", Scene.Get<Text>("MessageTitle").text);

		// Events run together, one group inside another, end with their last event.
		var inner = new SimultaneousEvents { simultaneousEvents = new List<GameEvent> { new UseExit { targetExit = Scene.Get<Exit>("Door") } } };
		var outer = new SimultaneousEvents { simultaneousEvents = new List<GameEvent> { inner } };
		// The inner group's only event uses the door, so the outer group is done once the player
		// reaches FinalRoom.
		Harness.Run(outer, 10);
		Assert.Same(Scene.Get<Room>("FinalRoom"), RoomManager.ii.ActiveRoom);
		Assert.True(outer.isDone);
	}

	[Fact]
	public void MusicPlaysTheClipAskedForStopsAndFadesOut()
	{
		Harness.Start();
		AudioSource audio = JukeBox.ii.audioSource;
		Assert.Equal("Newsroom Theme", audio.clip.name);
		Program.RunScript("<MusicPlay(1)>");
		Program.Wait(0.5f);
		Assert.Equal("Interview Blues", audio.clip.name);
		Assert.True(audio.isPlaying);

		Program.RunScript("<MusicStop()>");
		Program.Wait(0.5f);
		Assert.False(audio.isPlaying);

		Program.RunScript("<MusicPlay(0)>\n<MusicFadeOut()>");
		Program.Wait(0.3f);
		// After 0.3 seconds the fade is partway, with the volume strictly between 0 and 1; after a
		// further 1.5 seconds the music has stopped and the jukebox reports Stopped.
		Assert.InRange(audio.volume, 0.01f, 0.99f);
		Program.Wait(1.5f);
		Assert.False(audio.isPlaying);
		Assert.Equal("Stopped", JukeBox.ii.State);
	}

	[Fact]
	public void ConsoleLoadGameRestoresWhatSaveGameStored()
	{
		Harness.Start();
		Transform player = Player.ii.transform;
		Vector3 saved = player.position;
		// The save is taken before Radio is hidden and before the player walks to (2, -3), so the
		// load must undo both changes and return to InterviewRoom.
		Program.Inspector("SaveGame", None);
		Program.RunScript("<SetState(Radio, Hidden)>");
		Program.PointAt(new Vector3(2, -3, 0));
		Program.Click();
		Program.Wait(4);
		Assert.NotEqual(saved, player.position);
		Assert.Equal(ObjectStates.Hidden, State("Radio"));

		Program.Inspector("LoadGame", None);
		Program.Wait(1);
		Assert.Equal(saved, player.position);
		Assert.Equal(ObjectStates.Interactive, State("Radio"));
		Assert.Same(Scene.Get<Room>("InterviewRoom"), RoomManager.ii.ActiveRoom);
		// The player is put back in its own state, not made a hotspot.
		Program.Point("Player");
		Program.Frame();
		Assert.Equal("", HotSpotsGUI.ii.HotspotText);
	}

	[Fact]
	public void ConsoleButtonsUpdateAQuestSetAPropertyAndReceiveAPM()
	{
		Harness.Start();
		Program.Inspector("UpdateQuest", new[] { "FindKey", "KeyFound", "true" });
		Assert.Equal("Completed", QuestManager.ii.GetQuest("FindKey").State);
		Program.Inspector("SetProperty", new[] { "Globe", "Color", "blue" });
		Assert.Equal("blue", Scene.Get<InteractiveObject>("Globe").Properties["Color"].ToString());

		// Unlike the quest and property buttons above, the PM needs a second of waiting before its
		// canvas is enabled.
		Program.Inspector("ReceivePM", new[] { "MAIL001", "DEFAULT" });
		Program.Wait(1);
		Assert.True(Scene.Get<Canvas>("PMCanvas").enabled);
		Assert.Equal("Editor", Scene.Get<Text>("PMUser").text);
	}
}
