/*
 * Plays the interview through real clicks: Pick clicks an object, presses its Pick button and
 * waits four seconds, and Picks reads the three Pick texts back as one string. The door's lock
 * follows the number of picks, opening at three and locking again when one is removed. The ending
 * is checked through the ending room's canvas, its review text and its points.
 */
using UnityEngine;
using UnityEngine.UI;
using VELRALIX;
using Xunit;

/// <summary>
/// The interview game (job 21): picks through the popup's Custom action, removes, the door and the ending.
/// </summary>
public class InterviewTests
{
	static void Pick(string name)
	{
		Harness.Click(name);
		Program.Button("Pick");
		Program.Wait(4);
	}

	static string Picks()
	{
		string s = "";
		for (int i = 0; i < 3; i++)
		{
			Text t = Scene.Get<Text>("Pick" + i);
			// A hidden slot reads as a dash, so Plant;Coffee;-; means two picks with the last slot
			// empty.
			s += t.enabled ? t.text + ";" : "-;";
		}
		return s;
	}

	[Fact]
	public void ThirdPickOpensTheDoorRemoveRelocksAndTheFinalRoomEndsTheGame()
	{
		Harness.Start();
		Openable door = Scene.Get<Openable>("Door");
		Pick("Plant");
		Pick("Globe");
		Assert.Equal(OpenableStates.Locked, door.OpenableState);
		Pick("Coffee");
		Assert.Equal("Plant;Globe;Coffee;", Picks());
		Assert.Equal(OpenableStates.Open, door.OpenableState);

		// Removing the second pick shifts Coffee up a slot, as the next assert shows.
		Program.Button("Remove1");
		Program.Wait(1);
		Assert.Equal("Plant;Coffee;-;", Picks());
		Assert.Equal(OpenableStates.Locked, door.OpenableState);

		Pick("Poster");
		Assert.Equal(OpenableStates.Open, door.OpenableState);
		Harness.Click("Door");
		Program.Button("Exit");
		Program.Wait(7);
		Assert.Same(Scene.Get<Room>("EndingRoom"), RoomManager.ii.ActiveRoom);
		Assert.True(Scene.Get<Canvas>("EndingCanvas").enabled);
		string review = Scene.Get<Text>("FinalReview").text;
		Assert.Contains("The plant shows", review);
		Assert.Contains("The poster tells", review);
		Assert.DoesNotContain("globe", review);
		Assert.Equal("30", Scene.Get<Text>("Points").text);
	}

	[Fact]
	public void APickOverThreeIsRefused()
	{
		Harness.Start();
		Pick("Plant");
		Pick("Globe");
		Pick("Coffee");
		Harness.Click("Poster");
		Program.Button("Pick");
		Program.Wait(0.5f);
		Assert.Contains("I have all the items I need", ActorSpeech.ii.ActorSpeechTextUI.text);
		Program.Wait(4);
		Assert.Equal("Plant;Globe;Coffee;", Picks());
		// The count is kept both on ld37 and in the Game quest's SelectedObjects property, and the
		// refused fourth pick changes neither.
		Assert.Equal(3, ld37.ii.SelectedObjects.Count);
		Assert.Equal(3, (int)QuestManager.ii.questList["Game"].Properties["SelectedObjects"]);
		Assert.Equal(OpenableStates.Open, Scene.Get<Openable>("Door").OpenableState);
	}
}
