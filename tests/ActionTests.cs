using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using VELRALIX;
using Xunit;

/// <summary>
/// The player's part for the action tests: popup actions, skipping a line, taking the key, lines said.
/// </summary>
static class ActionTestsHelp
{
	public static string Said => ActorSpeech.ii.ActorSpeechTextUI.text;

	/// <summary>Clicks the object, picks the action in its popup and gives what the player says then.</summary>
	public static string Do(string obj, string action)
	{
		Harness.Click(obj);
		Program.Button(action);
		Program.Wait(0.3f);
		return Said;
	}

	/// <summary>A click skips the line being said; the action then ends.</summary>
	public static void Skip()
	{
		Program.Click();
		Program.Wait(0.5f);
	}

	public static void TakeKey()
	{
		Do("Key", "Take");
		Program.Wait(4f);
	}
}

public class ActionTests
{
	[Fact]
	public void StartEntersTheActiveRoomAndEndsTheOpening()
	{
		Harness.Build();
		// The intro is a cutscene: a click neither walks nor opens a popup.
		Program.Wait(1);
		Program.PointAt(new Vector2(3, -4));
		Program.Click();
		Harness.Click("Desk");
		Program.Wait(1);
		Assert.Equal(-6f, Player.ii.transform.position.x);
		Assert.False(ActionsPopup.ii.IsOpen());
		Program.Wait(8);
		Room room = Scene.Get<Room>("InterviewRoom");
		Assert.Same(room, RoomManager.ii.ActiveRoom);
		Assert.Equal(GameMode.Normal, GameState.ii.GAME_MODE);
		Assert.Same(Scene.Get<VELRALIX.Grid>("InterviewRoom Walkable Area"), WalkableArea.ii.grid);
		Assert.True(Inventory.ii.inventoryCanvas.enabled);
		Assert.Equal("Started", QuestManager.ii.GetQuest("FindKey").State);
	}

	[Fact]
	public void ClickOnObjectShowsItsActionsAndAButtonRunsOne()
	{
		Harness.Start();
		Harness.Click("Plant");
		Assert.True(ActionsPopup.ii.IsOpen());
		Assert.Equal("Plant", ActionsPopup.ii.Title.text);
		// The popup's own close button shows with the object's actions.
		Assert.Equal(new[] { "Examine_idle", "Pick_idle", "Close_idle" },
			ActionsPopup.ii.buttons.Where(b => b.isActiveAndEnabled && b.image.sprite != null).Select(b => b.image.sprite.name).ToArray());
		string said = ActionTestsHelp.Do("Plant", "Examine");
		Assert.False(ActionsPopup.ii.IsOpen());
		// A RandomText examinable says one of the default lines.
		Assert.Contains(said, Defaults.ii.ExamineDefaults);
	}

	/// <summary>The text is said, and each linear kind advances its own way.</summary>
	[Theory]
	[InlineData(Examinable.examineType.LinearText, "A|B|A")]
	[InlineData(Examinable.examineType.LinearThenLastText, "A|B|B")]
	[InlineData(Examinable.examineType.LinearThenRandomText, "A|B|default")]
	public void ExamineSaysTheTextsInTheirOrder(Examinable.examineType kind, string expected)
	{
		Harness.Start();
		Examinable desk = Scene.Get<Examinable>("Desk");
		desk.examineBehaviour = kind;
		desk.examineText = new[] { "A", "B" };
		var said = new List<string>();
		for (int i = 0; i < 3; i++)
		{
			string s = ActionTestsHelp.Do("Desk", "Examine");
			said.Add(Defaults.ii.ExamineDefaults.Contains(s) ? "default" : s);
			ActionTestsHelp.Skip();
		}
		Assert.Equal(expected, string.Join("|", said));
	}

	/// <summary>A close-up and a zoom container: enter, examine the child inside, leave.</summary>
	[Theory]
	[InlineData("Painting", "Signature", "CloseUpClose", "Signed: V.")]
	[InlineData("Shelf", "Book", "ZoomClose", "An atlas with my notes in the margins.")]
	public void ExamineInsideCloseUpOrZoomThenLeave(string container, string child, string close, string text)
	{
		Harness.Start();
		ActionTestsHelp.Do(container, "Examine");
		Program.Wait(3f);
		Assert.True(GameState.ii.CLOSE_UP || GameState.ii.EXAMINE_ZOOM);
		// The action's cutscene shows the zoom through the cutscene camera.
		Assert.True(CutsceneCamera.ii.cam.enabled);
		Assert.Equal(text, ActionTestsHelp.Do(child, "Examine"));
		ActionTestsHelp.Skip();
		// A dialogue inside leaves the camera to the action that shows it.
		Program.RunScript("<StartDialogue(Dialogue)>");
		Program.Wait(4f);
		Program.Button("Bye.");
		Program.Wait(1f);
		Assert.True(CutsceneCamera.ii.cam.enabled);
		Scene.Get<UnityEngine.UI.Button>(close).onClick.Invoke();
		Program.Wait(3f);
		Assert.False(GameState.ii.CLOSE_UP || GameState.ii.EXAMINE_ZOOM);
		Assert.Equal(GameMode.Normal, GameState.ii.GAME_MODE);
		Assert.False(CutsceneCamera.ii.cam.enabled);
	}

	[Fact]
	public void UseSwitchTogglesAndRunsItsScripts()
	{
		Harness.Start();
		OnOffSwitch lamp = Scene.Get<OnOffSwitch>("Lamp");
		Assert.Equal("Light!", ActionTestsHelp.Do("Lamp", "Use"));
		ActionTestsHelp.Skip();
		Assert.Equal(SwitchStates.On, lamp.switchState);
		Assert.Equal("On", Scene.Get<Animator>("Lamp").currentState);
		ActionTestsHelp.Do("Lamp", "Use");
		Program.Wait(0.5f);
		Assert.Equal(SwitchStates.Off, lamp.switchState);
		Assert.Equal("Off", Scene.Get<Animator>("Lamp").currentState);
	}

	[Fact]
	public void UseDataCubeOpensItsDatalogOnce()
	{
		Harness.Start();
		ActionTestsHelp.Do("DataCube", "Use");
		Program.Wait(1f);
		Assert.True(GameState.ii.DATALOG_READER_OPEN);
		Assert.Equal("Interview notes", Scene.Get<UnityEngine.UI.Text>("DatalogTitle").text);
		Scene.Get<UnityEngine.UI.Button>("DatalogClose").onClick.Invoke();
		Program.Wait(1f);
		Assert.False(GameState.ii.DATALOG_READER_OPEN);
		Assert.False(Scene.Get<BoxCollider2D>("DataCube").enabled);
	}

	[Fact]
	public void LockedStaysLockedUntilUnlockedThenOpensAndCloses()
	{
		Harness.Start();
		Openable cabinet = Scene.Get<Openable>("Cabinet");
		Harness.Click("Cabinet");
		Program.Wait(0.3f);
		Assert.Equal("The cabinet is locked.", ActionTestsHelp.Said);
		ActionTestsHelp.Skip();
		Assert.Equal(OpenableStates.Locked, cabinet.OpenableState);
		// Unlocking runs the after-unlocking events.
		cabinet.afterUnlockingEvents.Add(new Script { useFile = false, scriptText = "Click." });
		Program.RunScript("<Unlock(Cabinet)>");
		Program.Wait(0.3f);
		Assert.Equal("Click.", ActionTestsHelp.Said);
		ActionTestsHelp.Skip();
		Assert.Equal(OpenableStates.Closed, cabinet.OpenableState);
		Harness.Click("Cabinet");
		Program.Wait(0.3f);
		Assert.Equal("Empty. Someone got here first.", ActionTestsHelp.Said);
		ActionTestsHelp.Skip();
		Assert.Equal(OpenableStates.Open, cabinet.OpenableState);
		Harness.Click("Cabinet");
		Program.Wait(0.5f);
		Assert.Equal(OpenableStates.Closed, cabinet.OpenableState);
	}

	[Fact]
	public void TakePutsTheItemInTheFirstSlot()
	{
		Harness.Start();
		Item key = Scene.Get<Item>("Key");
		// The player walks to the key before taking it.
		Vector2 spot = key.GetComponent<InteractiveObject>().SweetSpot;
		ActionTestsHelp.Do("Key", "Take");
		Program.Wait(0.5f);
		Assert.Equal(spot, (Vector2)Player.ii.transform.position);
		Assert.Equal("A key!", ActionTestsHelp.Said.Trim());
		Assert.Same(key, Inventory.ii.slots[0].item);
		Assert.True(Scene.Get<UnityEngine.UI.Image>("Slot0Item").enabled);
		Assert.Equal("Key_inventory", Scene.Get<UnityEngine.UI.Image>("Slot0Item").sprite.name);
		Assert.True(key.Taken);
		Assert.Equal(Scene.Find("TemporalTrash").transform.position, key.transform.position);
		// An item in the inventory can be combined, and no longer taken.
		InteractiveObject keyObject = key.GetComponent<InteractiveObject>();
		keyObject.FindModules();
		Assert.Contains(ActorActions.Combine, keyObject.allowedActions);
		Assert.DoesNotContain(ActorActions.Take, keyObject.allowedActions);
		// Examining the item while "A key!" is said runs inside the take's cutscene.
		Scene.Get<UnityEngine.UI.Button>("Slot0").onClick.Invoke();
		Scene.Get<UnityEngine.UI.Button>("Slot0Examine").onClick.Invoke();
		Program.Wait(6);
		Assert.Equal(GameMode.Normal, GameState.ii.GAME_MODE);
		Assert.False(CutsceneCamera.ii.cam.enabled);
		Program.PointAt(new Vector2(2, -4));
		Program.Click();
		Program.Wait(3);
		Assert.Equal(2f, Player.ii.transform.position.x, 2);
	}

	[Fact]
	public void TakeWithAFullInventoryKeepsTheItemOut()
	{
		Harness.Start();
		foreach (Inventory.InventorySlot slot in Inventory.ii.slots)
		{
			slot.item = new GameObject("Junk").AddComponent<Item>();
		}
		Scene.Get<Item>("Key").afterTakeEvents.Clear();
		ActionTestsHelp.Do("Key", "Take");
		Program.Wait(0.5f);
		Assert.Equal("I can't carry any more objects!", ActionTestsHelp.Said);
		Assert.DoesNotContain(Inventory.ii.slots, s => s.item == Scene.Get<Item>("Key"));
	}

	[Fact]
	public void InventoryItemIsExaminedAndCombinedWithItsTarget()
	{
		Harness.Start();
		ActionTestsHelp.TakeKey();
		Scene.Get<UnityEngine.UI.Button>("Slot0").onClick.Invoke();
		Assert.True(Inventory.ii.slots[0].isPopupOpen);
		Scene.Get<UnityEngine.UI.Button>("Slot0Examine").onClick.Invoke();
		Program.Wait(0.3f);
		Assert.Equal("A small brass key.", ActionTestsHelp.Said);
		ActionTestsHelp.Skip();
		Scene.Get<UnityEngine.UI.Button>("Slot0").onClick.Invoke();
		Scene.Get<UnityEngine.UI.Button>("Slot0Combine").onClick.Invoke();
		Assert.Same(Scene.Get<Item>("Key"), Player.ii.SelectedInventoryObject);
		Program.PointAt(Scene.Get<Collider2D>("Cabinet").bounds.center);
		Program.Wait(Program.Step);
		Assert.Equal("Use Key with Cabinet", HotSpotsGUI.ii.HotspotText);
		Program.Click();
		Program.Wait(5f);   // the player walks to the cabinet with the key first
		Assert.Equal("The key fits.", ActionTestsHelp.Said);
		ActionTestsHelp.Skip();
		Program.Wait(0.5f);
		Assert.Equal(OpenableStates.Closed, Scene.Get<Openable>("Cabinet").OpenableState);
		Assert.Null(Inventory.ii.slots[0].item);
		Assert.Null(Player.ii.SelectedInventoryObject);
	}

	[Fact]
	public void FailedCombineSaysADefaultAndKeepsTheItem()
	{
		Harness.Start();
		ActionTestsHelp.TakeKey();
		Scene.Get<UnityEngine.UI.Button>("Slot0").onClick.Invoke();
		Scene.Get<UnityEngine.UI.Button>("Slot0Combine").onClick.Invoke();
		Harness.Click("Plant");
		Program.Wait(1.5f);   // the player walks to the plant with the key first
		Assert.Contains(ActionTestsHelp.Said, Defaults.ii.UnUsableDefaults);
		ActionTestsHelp.Skip();
		Assert.Same(Scene.Get<Item>("Key"), Inventory.ii.slots[0].item);
		Assert.Null(Player.ii.SelectedInventoryObject);
	}

	/// <summary>The opened door that is an exit offers Exit; taking it fades to the other room.</summary>
	[Fact]
	public void OpenedDoorOffersExitToTheOtherRoom()
	{
		Harness.Start();
		Program.RunScript("<Unlock(Door)>");
		Program.Wait(0.5f);
		// The closed door's popup holds only its close button, which gives the game back.
		Harness.Click("Door");
		Program.Button("Close");
		Assert.False(ActionsPopup.ii.IsOpen());
		Controls.ii.inputType = InputType.Keyboard;
		Player.ii.transform.position = new Vector3(7.5f, -3f, 0);
		Program.Wait(Program.Step);
		Program.Key("O", 0.1f);
		Program.Wait(0.5f);
		Assert.Equal(OpenableStates.Open, Scene.Get<Openable>("Door").OpenableState);
		Controls.ii.inputType = InputType.KeyboardAndMouse;
		// From across the room the player walks to the door's sweet spot, then the fade begins.
		Player.ii.transform.position = new Vector3(-4f, -4f, 0);
		Harness.Click("Door");
		Program.Button("Exit");
		float darkest = 0;
		Vector3 atFade = Vector3.zero;
		for (int i = 0; i < 200; i++)
		{
			Program.Wait(Program.Step);
			if (darkest == 0)
				atFade = Player.ii.transform.position;
			darkest = System.Math.Max(darkest, CameraEffects.ii.overlay.alpha);
		}
		Assert.Equal(new Vector3(7f, -2.5f, 0), atFade);
		Assert.Equal(1f, darkest);
		Assert.Equal(0f, CameraEffects.ii.overlay.alpha);
		Assert.Same(Scene.Get<Room>("FinalRoom"), RoomManager.ii.ActiveRoom);
		Assert.Equal(40f, Camera.main.transform.position.x);
		Assert.InRange(Player.ii.transform.position.x, 30f, 50f);
	}

	/// <summary>The line shows as a subtitle in the speaker's colour with the mouth talking; a click ends it.</summary>
	[Fact]
	public void SpeakingShowsSubtitleAndMovesTheMouthUntilSkipped()
	{
		Harness.Start();
		Animator mouth = Scene.Get<Animator>("PlayerMouth");
		Player.ii.SetSpeechColor(Color.red);
		Assert.Equal("My desk. Tidy, for once.", ActionTestsHelp.Do("Desk", "Examine"));
		Assert.True(ActorSpeech.ii.ActorSpeechTextUI.enabled);
		Assert.Equal(Color.red, ActorSpeech.ii.ActorSpeechTextUI.color);
		Assert.Equal("Default", mouth.currentState);
		Assert.True(Player.ii.TALKING);
		ActionTestsHelp.Skip();
		Assert.Equal("", ActionTestsHelp.Said);
		Assert.Equal("REST", mouth.currentState);
		Assert.False(Player.ii.TALKING);
		Assert.Equal("normal", Scene.Get<Animator>("PlayerHead").currentState);
	}

	/// <summary>A line with a speech ID plays its voice clip and the mouth follows its phoneme file.</summary>
	[Fact]
	public void VoicedLineIsLipSyncedForTheLengthOfItsClip()
	{
		Harness.Start();
		Animator mouth = Scene.Get<Animator>("PlayerMouth");
		Program.RunScript("[#intro01]::Player:: Again.");
		Program.Wait(0.7f);
		Assert.Equal("E", mouth.currentState);
		Assert.Equal("intro01", Player.ii.voice.clip.name);
		Program.Wait(1.2f);
		Assert.Equal("REST", mouth.currentState);
		Assert.False(Player.ii.TALKING);
		// A click skips a voiced line too; the player doesn't walk.
		Program.RunScript("[#intro01]::Player:: Again.");
		Program.Wait(0.3f);
		Program.PointAt(new Vector2(-3, -4));
		Program.Click();
		Assert.Equal("", ActionTestsHelp.Said);
		Assert.False(Player.ii.voice.isPlaying);
		Program.Wait(0.3f);
		Assert.Equal("REST", mouth.currentState);
		Assert.Equal(-6f, Player.ii.transform.position.x);

		// A tag after the speech ID, a comma-decimal culture, a time past
		// the clip and a final newline.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			TextAsset phonemes = new TextAsset("MBP,0\nO,0.5\nE,1\nO,9\n");
			phonemes.name = "intro01";
			Player.ii.phonemeFiles[0] = phonemes;
			Program.RunScript("[#intro01] [FindKey.P.Voiced = 1] ::Player:: Again.");
			Program.Wait(0.7f);
			Assert.Equal("E", mouth.currentState);
			Assert.True(QuestManager.ii.GetQuest("FindKey").Properties["Voiced"] == 1);
			Program.Wait(1.3f);
			Assert.Equal("REST", mouth.currentState);
			// A script's numbers are read the same way.
			Program.RunScript("<Wait(0.5)>\n[FindKey.P.Waited = 1]");
			Program.Wait(1);
			Assert.True(QuestManager.ii.GetQuest("FindKey").Properties.ContainsKey("Waited"));
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}
}
