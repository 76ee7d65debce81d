/*
 * Runs script tags through Program.RunScript and then advances game time before reading scene
 * objects found by name. Two tests subscribe a list's Add to Message<OnPMReceived> and remove it
 * before asserting, so the handler stops recording even when an assert fails. The phablet test
 * changes settings through its sliders and writes the saved file text back in a finally block.
 * Events such as CameraMove, ZoomTo, MoveGameObjectTo and ActorVisibility are also built by hand
 * and run twice through Harness.Run, checking that a second run acts as the first.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VELRALIX;
using VELRALIX_Plugins.DIALOG_SYSTEM;
using Xunit;

/// <summary>
/// Dialogue, private messages, the phablet, screen effects and camera by script, small behaviours.
/// </summary>
public class SceneTests
{
	/// <summary>
	/// The seconds must cover what the tags take, such as a two-second pan.
	/// </summary>
	static void Script(string text, float seconds)
	{
		Program.RunScript(text);
		Program.Wait(seconds);
	}

	/// <summary>
	/// Panels and fades are checked by their CanvasGroup alpha, read here by object name.
	/// </summary>
	static float Alpha(string name)
	{
		return Scene.Get<CanvasGroup>(name).alpha;
	}

	[Fact]
	public void TalkShowsChoicesRunsThePickedNodeAndAChoiceLeadingNowhereEnds()
	{
		Harness.Start();
		Harness.Click("Editor");
		Program.Button("Talk");
		Program.Wait(5);
		Assert.Equal(GameMode.InDialog, GameState.ii.GAME_MODE);
		// Buttons[1] holds the second choice, which the next line clicks by its text.
		Assert.Equal("Not yet.", DialogueGUI.ii.Buttons[1].buttonText.text);
		Program.Button("Not yet.");
		Program.Wait(0.5f);
		Assert.Contains("The door opens when", ActorSpeech.ii.ActorSpeechTextUI.text);
		// The chosen line runs out and, as that choice leads nowhere, the dialogue ends: no active
		// dialogue and normal mode again.
		Program.Wait(5);
		Assert.Null(GameState.ii.ActiveDialog);
		Assert.Equal(GameMode.Normal, GameState.ii.GAME_MODE);

		// StartDialogue from a script opens the same canvas; the Bye. choice closes it and clears
		// the dialogue.
		Script("<StartDialogue(Dialogue)>", 4);
		Assert.True(DialogueGUI.ii.canvas.enabled);
		Program.Button("Bye.");
		Program.Wait(1);
		Assert.False(DialogueGUI.ii.canvas.enabled);
		Assert.Null(GameState.ii.ActiveDialog);
		Assert.Equal(GameMode.Normal, GameState.ii.GAME_MODE);
	}

	[Fact]
	public void PrivateMessageIsReadClosedListedInTheInboxAndItsNotifyOnlyFollowUpRuns()
	{
		Harness.Start();
		var posted = new List<OnPMReceived>();
		// Every posted OnPMReceived is recorded in order through the list's Add.
		Message<OnPMReceived>.Add(posted.Add);
		Script("<PM(MAIL002)>", 1);
		Assert.Equal(PrivateMessagesGUI.State.Open, PrivateMessagesGUI.ii.state);
		Assert.Equal("Janitor", Scene.Get<Text>("PMUser").text);
		Program.Button("PMClose");
		Program.Wait(1);
		Message<OnPMReceived>.Remove(posted.Add);
		// The follow-up MAIL003 is NOTIFYONLY: posted, but the PM screen stays closed.
		Assert.Equal(new[] { "MAIL002", "MAIL003" }, posted.Select(p => p.ID));
		Assert.Equal("NOTIFYONLY", posted[1].Mode);
		// A NOTIFYONLY post leaves the PM screen in None with its canvas off.
		Assert.Equal(PrivateMessagesGUI.State.None, PrivateMessagesGUI.ii.state);
		Assert.False(Scene.Get<Canvas>("PMCanvas").enabled);

		Program.Inspector("TogglePhablet", new string[0]);
		Program.Wait(1);
		Program.Button("InboxTab");
		// The Janitor button is the sender's entry in the inbox, whose messages show as texts
		// under PMMessages.
		Program.Button("Janitor");
		string[] shown = Scene.Find("PMMessages").GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
		Assert.Equal(new[] { "I locked the office door. It opens once you have picked three objects." }, shown);
		// A message for the user shown is listed at once.
		Program.Inspector("ReceivePM", new[] { "MAIL002", "DEFAULT" });
		Program.Wait(1);
		// The earlier message plus the one just received.
		Assert.Equal(2, Scene.Find("PMMessages").GetComponentsInChildren<Text>().Length);
	}

	[Fact]
	public void AnUnknownPMIsNotPostedOrShownAndTheScriptGoesOn()
	{
		Harness.Start();
		var posted = new List<OnPMReceived>();
		Message<OnPMReceived>.Add(posted.Add);
		// The unknown ID posts and opens nothing, and the next tag still runs, leaving Radio
		// Hidden.
		Script("<PM(NOPE)>\n<SetState(Radio, Hidden)>", 1);
		Message<OnPMReceived>.Remove(posted.Add);
		Assert.Empty(posted);
		Assert.Equal(PrivateMessagesGUI.State.None, PrivateMessagesGUI.ii.state);
		Assert.Equal(ObjectStates.Hidden, Scene.Get<InteractiveObject>("Radio").State);
	}

	[Fact]
	public void PhabletOpensSwitchesTabsAppliesFontSlidersAndCloses()
	{
		Harness.Start();
		string settings = Paths.ResourcesPath + Paths.SettingsPath;
		// Kept as text because closing the phablet writes the slider values to this file.
		string saved = File.ReadAllText(settings);
		try
		{
			Program.Inspector("TogglePhablet", new string[0]);
			Program.Wait(1);
			Assert.Equal(PhabletGUI.States.open, PhabletGUI.ii.state);
			// An open phablet turns the cutscene camera on; closing it turns the camera off again.
			Assert.True(CutsceneCamera.ii.cam.enabled);
			Program.Button("QuestsTab");
			// The chosen tab's panel has alpha 1 and the others 0.
			Assert.Equal(1, Alpha("QuestsPanel"));
			Program.Button("GameTab");
			Assert.Equal(0, Alpha("QuestsPanel"));
			Assert.Equal(1, Alpha("GamePanel"));
			// Slider values apply at once: size 20, and font type 1 gives the Typewriter font to
			// the speech text and the dialogue buttons alike.
			Scene.Get<Slider>("FontSizeSlider").value = 20;
			Scene.Get<Slider>("FontTypeSlider").value = 1;
			Assert.Equal(20, ActorSpeech.ii.ActorSpeechTextUI.fontSize);
			Assert.Equal("Typewriter", ActorSpeech.ii.ActorSpeechTextUI.font.name);
			Assert.Equal("Typewriter", DialogueGUI.ii.Buttons[0].buttonText.font.name);

			Program.Inspector("TogglePhablet", new string[0]);
			Program.Wait(1);
			Assert.Equal(PhabletGUI.States.closed, PhabletGUI.ii.state);
			Assert.False(Scene.Get<Canvas>("PhabletCanvas").enabled);
			Assert.False(CutsceneCamera.ii.cam.enabled);
		}
		finally
		{
			File.WriteAllText(settings, saved);
		}
	}

	[Fact]
	public void CameraScriptsCloseOnPanZoomOverlayAndBackToDefault()
	{
		Harness.Start();
		Camera cam = CutsceneCamera.ii.cam;
		// CloseOn moves the camera onto the globe at (4, -1.5, 0) and sets orthographic size 0.25.
		Script("<CloseOn(Globe)>\n<ShowOverlay()>", 0.3f);
		Assert.Equal(new Vector3(4, -1.5f, 0), cam.transform.position);
		Assert.Equal(0.25f, cam.orthographicSize);
		Assert.True(CutsceneCamera.ii.CutscenesOverlay.enabled);
		// The pan lasts two seconds, so a two-second wait ends on the window's point.
		Script("<PanTo(Window, 2)>", 2);
		Assert.Equal(new Vector3(6, 2.5f, 0), cam.transform.position);
		float size = cam.orthographicSize;
		// A negative zoom amount makes the orthographic size grow, which zooms out.
		Script("<Zoom(-5, 1)>", 1.2f);
		Assert.True(cam.orthographicSize > size);
		Script("<Default()>\n<HideOverlay()>", 0.5f);
		// Default brings the size back to 5.
		Assert.Equal(5, cam.orthographicSize);
		Assert.False(CutsceneCamera.ii.CutscenesOverlay.enabled);

		// A move between coordinates, with Speed left at 0, goes there at once.
		var move = new CameraMove { specifyCordinates = true, FromV2 = new Vector2(0, 0), ToV2 = new Vector2(1, 0) };
		Harness.Run(move, 0.5f);
		// The event reports done and the camera sits at ToV2, with z 0.
		Assert.True(move.isDone);
		Assert.Equal(new Vector3(1, 0, 0), cam.transform.position);
		// The same zoom runs again at its speed.
		var zoom = new ZoomTo(Scene.Get<BaseObject>("Globe"), 50000);
		Harness.Run(zoom, 1.5f);
		Script("<Default()>", 0.5f);
		// The second run starts after Default has moved the camera and must still end within 0.01
		// of the globe.
		Harness.Run(zoom, 1.5f);
		Assert.InRange(Vector2.Distance(cam.transform.position, new Vector2(4, -1.5f)), 0f, 0.01f);

		// A close-on in another room enters it as an exit does: its once-only events,
		// its own, then the repeating ones.
		Room final = Scene.Get<Room>("FinalRoom");
		final.OnLoadEventsOnce.Add(new VELRALIX.Script { useFile = false, scriptText = "[FindKey.P.Order = once]" });
		final.roomEvents.Add(new VELRALIX.Script { useFile = false, scriptText = "[FindKey.P.Order .= ,room]" });
		final.OnLoadEvents.Add(new VELRALIX.Script { useFile = false, scriptText = "[FindKey.P.Order .= ,load]" });
		Script("<CloseOn(FinalDoor)>", 2);
		// = sets Order and .= appends to it, so once, then ,room, then ,load joins into
		// once,room,load in the order they ran.
		Assert.Equal("once,room,load", QuestManager.ii.GetQuest("FindKey").Properties["Order"].ToString());
	}

	[Fact]
	public void ObjectScriptsMessageShakeHideStateCollidersAnimateLookPlaceMove()
	{
		Harness.Start();
		Transform cam = CutsceneCamera.ii.transform;
		Script("<ScreenMessage(Breaking, news, 1)>", 0.5f);
		Assert.Equal("Breaking", Scene.Get<Text>("MessageTitle").text);
		// Alpha above zero means the message is still showing after half a second.
		Assert.True(Scene.Get<Text>("MessageTitle").color.a > 0);
		// The camera shakes in x and y only.
		Vector3 back = new Vector3(0, 0, -10);
		// A known start point, so the shake's return to it can be checked exactly.
		cam.position = back;
		Script("<ScreenShake(3, 0.5, 1)>", 0.3f);
		Assert.NotEqual(back, cam.position);
		Assert.Equal(-10, cam.position.z);
		Program.Wait(1);
		// Once the shake's time is over the camera is back exactly where it was.
		Assert.Equal(back, cam.position);

		Script("<Hide(Radio)>", 0.2f);
		Assert.False(Scene.Get<SpriteRenderer>("Radio").enabled);
		// The tags run in turn: Place puts the radio at (0, -2.65), and the collider stays off
		// after EnableCollider while the state is NonInteractive.
		Script("<Show(Radio)>\n<SetState(Radio, NonInteractive)>\n<EnableCollider(Radio)>\n<Place(Radio, Desk)>\n<LookAt(Player, Plant)>\n<Animate(Lamp, On)>", 1);
		Assert.True(Scene.Get<SpriteRenderer>("Radio").enabled);
		Assert.Equal(ObjectStates.NonInteractive, Scene.Get<InteractiveObject>("Radio").State);
		Assert.False(Scene.Get<BoxCollider2D>("Radio").enabled);
		Assert.Equal(new Vector3(0, -2.65f, 0), Scene.Find("Radio").transform.position);
		// Looking at the plant leaves the player facing left.
		Assert.False(Player.ii.FACINGRIGHT);
		Assert.Equal("On", Scene.Get<Animator>("Lamp").currentState);
		// MoveTo's target is a fraction of the room's image: (0.75, 0.6) of 20x10 around (0, 0) is (5, 1).
		Script("<MoveTo(Radio, 2, 0.75, 0.6)>", 3);
		Assert.InRange(Vector2.Distance(Scene.Find("Radio").transform.position, new Vector2(5, 1)), 0f, 0.41f);

		// The same move runs a second time; a zoom sets the actor's scale.
		Transform radio = Scene.Find("Radio").transform;
		// endPosition is the lamp's transform, so the target is wherever the lamp stands.
		var slide = new MoveGameObjectTo { gameObject = radio.gameObject, movementSpeed = 2, endPosition = Scene.Find("Lamp").transform };
		Harness.Run(slide, 1);
		// Resetting the radio makes the second run move it all the way again.
		radio.position = Vector3.zero;
		Harness.Run(slide, 1);
		Assert.InRange(Vector2.Distance(radio.position, Scene.Find("Lamp").transform.position), 0f, 0.01f);
		var grow = new ActorVisibility { actor = Scene.Get<Actor>("Editor"), zoom = 2 };
		Harness.Run(grow, 0.1f);
		grow.zoom = 3;
		Harness.Run(grow, 0.1f);
		// The second run must apply zoom 3 to the scale, not keep the 2 from the first.
		Assert.Equal(3, Scene.Find("Editor").transform.localScale.x);
	}

	[Fact]
	public void FadeOutAndInMoveTheOverlayAtTheirSpeed()
	{
		Harness.Start();
		// Speed 5 leaves the overlay partly dark after 0.1 seconds and fully dark by 0.25; FadeIn
		// at speed 10 clears it within 0.1.
		Script("<FadeOut(5)>", 0.1f);
		Assert.InRange(Alpha("FadeCanvas"), 0.3f, 0.8f);
		Program.Wait(0.15f);
		Assert.Equal(1, Alpha("FadeCanvas"));
		Script("<FadeIn(10)>", 0.1f);
		Assert.Equal(0, Alpha("FadeCanvas"));
	}

	[Fact]
	public void SmallBehavioursStarfieldParticlesSortingLayerCameraBoundsAnimatorParamAndHoverMargin()
	{
		Harness.Start();
		float x = Scene.Find("Starfield1").transform.position.x;
		Program.Wait(0.5f);
		// The starfield drifts left by itself: its x falls over half a second.
		Assert.True(Scene.Find("Starfield1").transform.position.x < x);
		Assert.Equal(0.5f, Scene.Get<ParticleSystem>("Dust").playbackSpeed);

		// Calls the Sign's UpdateSortingLayer as the inspector would, which sets the renderer's
		// layer and order.
		Program.Inspector("Sign.UpdateSortingLayer", new string[0]);
		Assert.Equal("Foreground", Scene.Get<MeshRenderer>("Sign").sortingLayerName);
		Assert.Equal(5, Scene.Get<MeshRenderer>("Sign").sortingOrder);

		CutsceneCamera.ii.transform.position = new Vector3(8, 4, 0);
		Program.Wait(Program.Step);
		// A camera placed outside the room's bounds is pulled back on the next frame: (8, 4, 0)
		// ends at (1.111, 0, 0).
		Assert.Equal(new Vector3(1.111f, 0, 0), CutsceneCamera.ii.transform.position);

		Animator lamp = Scene.Get<Animator>("Lamp");
		Script("<Animate(Lamp, On)>", 0.2f);
		// Animate sets the animator's Lit bool, true for On and false for Off.
		Assert.True(lamp.bools["Lit"]);
		Script("<Animate(Lamp, Off)>", 0.2f);
		Assert.False(lamp.bools["Lit"]);

		Program.Hover("GameTab", true);
		// Hovering the tab moves its label's left offset to 12, and leaving puts it back to 0.
		Assert.Equal(12, Scene.Get<RectTransform>("GameTabLabel").offsetMin.x);
		Program.Hover("GameTab", false);
		Assert.Equal(0, Scene.Get<RectTransform>("GameTabLabel").offsetMin.x);
	}
}
