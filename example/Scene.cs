/*
 * Builds the whole playable scene in code. Build clears the engine and the name table, fills the
 * shared Defaults, then creates managers, cameras, every UI canvas, the phablet, three rooms, the
 * player and one NPC, wiring components to each other through their fields. Every object is
 * created through Make, which records it by name so Find and Get can reach it later. A later
 * object with the same name replaces the earlier entry, which is why some child names are removed
 * right after they are made. After wiring, rooms and interactive objects register themselves, two
 * objects are switched to non-interactive and the root is activated last. PointerRelay forwards
 * pointer enter and exit to callbacks given in code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UI;
using VELRALIX;
using VELRALIX.UI.PhabletPanels;
using VELRALIX_Plugins.DIALOG_SYSTEM;

/// <summary>
/// The game's scene, built in code as the scene file would hold it: managers, cameras, UI, the three
/// rooms of the interview game, the player, one NPC and an object for every job. No art: every
/// sprite is a blank placeholder named after what it would show.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Layer numbers. Defaults gets them as bit masks (1 &lt;&lt; 8 = 256 for Interactive), while
	/// the walls and the editor take the raw number as their layer.
	/// </summary>
	const int Interactive = 8, InZoom = 9, NonInteractive = 10, Hidden = 11, Walls = 12;

	/// <summary>
	/// Name to object, filled by Make. The last write wins, so a repeated name resolves to the
	/// newest object.
	/// </summary>
	static readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
	/// <summary>The canvases in the order they were made, as `show` lists them.</summary>
	public static readonly List<Canvas> Canvases = new List<Canvas>();
	/// <summary>
	/// Parent of the scene, kept inactive while Build runs. The Defaults object is made outside it.
	/// </summary>
	static GameObject root;
	static Defaults defaults;

	/// <summary>A scene object by its name, or null.</summary>
	public static GameObject Find(string name)
	{
		GameObject go;
		// The 'go' test is Unity's object truth test, so an object destroyed since it was
		// registered also gives null.
		return named.TryGetValue(name, out go) && go ? go : null;
	}

	public static T Get<T>(string name)
	{
		// An unknown name makes this throw a null reference, which Program reports as an error
		// line.
		return Find(name).GetComponent<T>();
	}

	/// <summary>Empties the engine and builds the scene. Everything is made under an inactive root and
	/// woken at the end, so Awake and OnEnable see their fields set, as when Unity loads a scene.</summary>
	public static void Build()
	{
		// The engine and both tables are cleared first, so Build can run again from scratch.
		Engine.Clear();
		named.Clear();
		Canvases.Clear();
		// Defaults stays outside the root, so it is active from the start and is filled by
		// FillDefaults before anything under the root wakes.
		defaults = new GameObject("Defaults").AddComponent<Defaults>();
		named["Defaults"] = defaults.gameObject;
		root = new GameObject("Scene");
		root.SetActive(false);
		FillDefaults();
		GameObject managers = Make("Managers", root);
		// All these managers share the one Managers object, which Program.Inspector uses as its
		// default target through VELRALIXDebugConsole. RoomManager is added later, once a room
		// exists.
		foreach (Type t in new[] { typeof(GameState), typeof(CutsceneController), typeof(GameOptions), typeof(Controls),
			typeof(QuestManager), typeof(DataLogController), typeof(PrivateMessagesController), typeof(SaveSystem),
			typeof(WalkableArea), typeof(ld37), typeof(VELRALIXDebugConsole) })
			managers.AddComponent(t);
		// The save data's object list starts empty rather than unset.
		managers.GetComponent<SaveSystem>().saveGameData.SerializedObjects = new List<SerializedVELRALIXBaseObject>();
		JukeBox juke = Make("JukeBox", root).AddComponent<JukeBox>();
		juke.audioSource = juke.gameObject.AddComponent<AudioSource>();
		juke.musicCollection = new List<AudioClip> { new AudioClip("Newsroom Theme", 40), new AudioClip("Interview Blues", 30) };
		// Placed far below the rooms at y -100 and tagged, so it can be found by tag.
		Make("TemporalTrash", root, 0, -100).tag = "TemporalTrash";

		GameObject main = Make("Main Camera", root);
		main.tag = "MainCamera";
		main.AddComponent<Camera>();
		GameObject cutCam = Make("Cutscene Camera", root);
		cutCam.AddComponent<RectTransform>();
		// The cutscene camera starts disabled, and Show prints it as 'off'.
		cutCam.AddComponent<Camera>().enabled = false;
		CutsceneCamera cutscene = cutCam.AddComponent<CutsceneCamera>();
		Camera_Bound bound = cutCam.AddComponent<Camera_Bound>();
		// Map size 20 by 10, the same as every room sprite that MakeRoom makes.
		bound.mapX = 20;
		bound.mapY = 10;

		// The UI comes first: the ld37 fields set at the end of Build are looked up by name from
		// canvases made here.
		BuildUI(cutscene);
		Room interview = BuildInterviewRoom();
		// Rooms sit 40 units apart on x (0, 40 and 80), each 20 wide, so they never overlap. Only
		// the ending room has no floor and no walls.
		Room final = MakeRoom("FinalRoom", 40, true);
		Room ending = MakeRoom("EndingRoom", 80, false);
		ending.HideInventory = true;
		Exit door = Get<Exit>("Door");
		Exit back = Obj("FinalDoor", final.gameObject, -7.5f, -1, 1.4f, 3).AddComponent<Exit>();
		Obj("Chair", final.gameObject, 2, -2.5f, 1, 1.5f).AddComponent<Examinable>().examineText = new[] { "The interview chair. My chair." };
		// The two doors point at each other, so leaving through either one arrives at the other.
		back.targetExit = door;
		door.targetExit = back;
		// What Exit.Reset leaves in a scene: the player walks to the door before leaving.
		door.MoveActorBeforeAction = back.MoveActorBeforeAction = true;
		// The sweet spots mirror each other: the Door at x 8 has its spot at x -1, toward the
		// room, and the FinalDoor at x -7.5 has it at x +1.
		Get<InteractiveObject>("FinalDoor").sweetSpotCoordinates = new Vector2(1, -1.5f);
		// Actors come after the rooms, since the player needs its room and the editor is placed
		// inside the interview room.
		BuildActors(interview);

		ld37 game = managers.GetComponent<ld37>();
		game.door = door.gameObject;
		game.FinalRoom = final;
		game.EndingScreenRoom = ending;
		game.endingScreenCanvas = Get<Canvas>("EndingCanvas");
		game.camera_effect4 = Get<Image>("CameraEffect4");
		game.finalReviewText = Get<Text>("FinalReview");
		game.pointsText = Get<Text>("Points");
		// Added only once its room exists, so ActiveRoom is set before the root wakes it.
		managers.AddComponent<RoomManager>().ActiveRoom = interview;

		// What the editor's UpdateDefaults did: every room and object registered by name.
		foreach (Room r in root.GetComponentsInChildren<Room>(true))
			r.UpdateDefaults(r.gameObject.name);
		foreach (InteractiveObject o in root.GetComponentsInChildren<InteractiveObject>(true))
		{
			// Actors skip Reset. Every other interactive object is Reset, then finds its modules,
			// then registers under its object name, in that order.
			if (!(o is Actor))
				o.Reset();
			o.FindModules();
			o.UpdateDefaults(o.gameObject.name);
		}
		// The Book sits inside the Shelf's zoom and the Signature on the painting's close-up, not
		// loose in the room; both start non-interactive.
		foreach (string n in new[] { "Book", "Signature" })
			Get<InteractiveObject>(n).SwitchState(ObjectStates.NonInteractive);
		root.SetActive(true);
	}

	static void FillDefaults()
	{
		// Each layer number is turned into a one-bit mask, for example 1 << 12 = 4096 for walls.
		defaults.InteractiveLayer = 1 << Interactive;
		defaults.InteractiveInZoomLayer = 1 << InZoom;
		defaults.NonInteractiveLayer = 1 << NonInteractive;
		defaults.HiddenLayer = 1 << Hidden;
		defaults.wallLayer = 1 << Walls;
		// One sprite set per ActorActions value, named after the action, so Examine gets
		// Examine_idle, Examine_clicked and Examine_frame1. Program.Button matches these _idle
		// names.
		foreach (ActorActions a in Enum.GetValues(typeof(ActorActions)))
			defaults.ActionSprites[a] = Sprites(a.ToString());
		defaults.LockedSprites = Sprites("Locked");
		defaults.Colors["red"] = Color.red;
		defaults.Colors["yellow"] = Color.yellow;
		// Read from disk relative to the working directory. A missing file throws, and Build stops
		// there.
		defaults.Dialogues["Dialogue"] = new TextAsset(File.ReadAllText("Assets/Resources/Dialogues/Dialogue.txt"));
		defaults.Fonts.Add(new Font("Sans"));
		defaults.Fonts.Add(new Font("Typewriter"));
		defaults.ExamineDefaults.AddRange(new[] { "Nothing special about it.", "It is what it looks like." });
		defaults.UnUsableDefaults.AddRange(new[] { "That doesn't work.", "I can't use those together." });
	}

	static Defaults.UISpriteAnimations Sprites(string n)
	{
		// All three frames are 1-by-1 placeholders named n plus a suffix.
		return new Defaults.UISpriteAnimations { idle = new Sprite(n + "_idle", 1, 1), clicked = new Sprite(n + "_clicked", 1, 1), frame1 = new Sprite(n + "_frame1", 1, 1) };
	}

	// ---------- helpers ----------

	static GameObject Make(string name, GameObject parent, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		// With worldPositionStays false and a local position, x and y are relative to the parent.
		// The Book at x -0.5 under the Shelf at -1.5 ends up at world x -2.
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		// Registration by name is what makes the object reachable through Find, Get and Program
		// commands.
		named[name] = go;
		return go;
	}

	/// <summary>A room object: a sprite and a box collider of the given size, and an InteractiveObject unless it is an actor.</summary>
	static GameObject Obj(string name, GameObject parent, float x, float y, float w, float h, bool actor = false)
	{
		GameObject go = Make(name, parent, x, y);
		// Sprite and collider share w and h, so Program.Point aims at the box's center. Actors get
		// no InteractiveObject here; the caller adds their own component.
		go.AddComponent<SpriteRenderer>().sprite = new Sprite(name, w, h);
		go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
		if (!actor)
			go.AddComponent<InteractiveObject>();
		return go;
	}

	static Script Line(string text, ActorActions trigger = ActorActions.Walk)
	{
		// Inline script text, used for load events, object events and combine events alike. The
		// trigger is Walk unless given.
		return new Script { useFile = false, scriptText = text, triggerAction = trigger };
	}

	static GameObject Ui(string name, GameObject parent)
	{
		GameObject go = Make(name, parent);
		// RectTransform is added after Make, so UI objects also get a parent and a registered
		// name.
		go.AddComponent<RectTransform>();
		return go;
	}

	static Canvas MakeCanvas(string name, bool on)
	{
		// Every canvas hangs under the root and is appended to Canvases, whose order decides where
		// Program.Button and Show look first. 'on' only sets enabled.
		Canvas c = Ui(name, root).AddComponent<Canvas>();
		c.enabled = on;
		Canvases.Add(c);
		return c;
	}

	static CanvasGroup Group(GameObject go, float alpha)
	{
		CanvasGroup g = go.AddComponent<CanvasGroup>();
		g.alpha = alpha;
		return g;
	}

	static Text Label(string name, GameObject parent, string text = "", float alpha = 1)
	{
		Text t = Ui(name, parent).AddComponent<Text>();
		t.text = text;
		// A label made with alpha 0 counts as invisible to Program.Show until something raises its
		// color alpha.
		t.color = new Color(1, 1, 1, alpha);
		return t;
	}

	static Image Picture(string name, GameObject parent, string sprite)
	{
		Image i = Ui(name, parent).AddComponent<Image>();
		// A null name means no sprite, which Show treats as nothing to list.
		i.sprite = sprite == null ? null : new Sprite(sprite, 1, 1);
		return i;
	}

	/// <summary>A button with an image and, if given, a child label.</summary>
	static Button MakeButton(string name, GameObject parent, Action onClick, string label = null)
	{
		// The button's image gets a sprite named like the button itself unless the caller clears
		// it afterwards.
		Button b = Picture(name, parent, name).gameObject.AddComponent<Button>();
		if (label != null)
			Label(name + "Label", b.gameObject, label);
		if (onClick != null)
			b.onClick.AddListener(() => onClick());
		return b;
	}

	static Slider MakeSlider(string name, GameObject parent, float min, float max, string setting, Action<Slider> onChange)
	{
		GameObject go = Ui(name, parent);
		Slider s = go.AddComponent<Slider>();
		s.minValue = min;
		s.maxValue = max;
		Label("SliderValue", go);
		// Every slider's label is called SliderValue, so the name is dropped from the table
		// instead of pointing at the last slider's label.
		named.Remove("SliderValue");
		SliderBehaviour sb = go.AddComponent<SliderBehaviour>();
		sb.slider = s;
		sb.SettingToUpdate = setting;
		// SliderBehaviour listens first, then the optional callback, on every value change.
		s.onValueChanged.AddListener(v => sb.OnChange());
		if (onChange != null)
			s.onValueChanged.AddListener(v => onChange(s));
		return s;
	}

	// ---------- UI ----------

	static void BuildUI(CutsceneCamera cutscene)
	{
		GameObject c;
		// The letterbox overlay starts hidden. CameraEffect4 is its sibling on the overlay canvas
		// and is handed to ld37 in Build.
		Image overlay = Picture("CutscenesOverlay", MakeCanvas("OverlayCanvas", true).gameObject, "Letterbox");
		overlay.enabled = false;
		cutscene.CutscenesOverlay = overlay;
		Picture("CameraEffect4", overlay.transform.parent.gameObject, "Vignette");

		c = MakeCanvas("HotspotCanvas", true).gameObject;
		HotSpotsGUI hot = c.AddComponent<HotSpotsGUI>();
		hot.hotspotText = Label("HotspotText", c).gameObject;
		hot.hotspotTextBackground = Picture("HotspotBackground", c, "LabelBackground");
		hot.hotspotTextBackground.enabled = false;
		hot.actionText = Label("ActionText", c).gameObject;
		hot.LookKey = "L";
		hot.UseKey = "U";
		hot.TakeKey = "T";
		hot.OpenKey = "O";

		c = MakeCanvas("SpeechCanvas", true).gameObject;
		ActorSpeech speech = c.AddComponent<ActorSpeech>();
		speech.BackgroundUIImage = Picture("SpeechBackground", c, "SpeechBubble");
		speech.ActorSpeechTextUI = Label("SpeechText", c);

		c = MakeCanvas("PopupCanvas", false).gameObject;
		ActionsPopup popup = c.AddComponent<ActionsPopup>();
		popup.canvas = c.GetComponent<Canvas>();
		popup.Title = Label("PopupTitle", c);
		popup.panel = Ui("PopupPanel", c);
		popup.buttonSize = 60;
		popup.buttons = new Button[7];
		for (int i = 0; i < popup.buttons.Length; i++)
		{
			// Copied on each pass, so each lambda keeps its own index rather than the loop's final
			// value.
			int n = i;
			// The last button is the popup's own close button: Hide never deactivates it and its action, None, only hides.
			bool close = i == popup.buttons.Length - 1;
			// A click calls OnButtonClicked and then GetClickedAction with the same index, in that
			// order. Buttons 0 to 5 start with no sprite and no action set here.
			Button b = MakeButton(close ? "Close" : "Action" + i, popup.panel, () => { ActionsPopup.ii.OnButtonClicked(n); ActionsPopup.ii.GetClickedAction(n); });
			b.image.sprite = null;
			// Hover on a popup button reaches ActionsPopup through this relay.
			b.gameObject.AddComponent<PointerRelay>().Set(() => ActionsPopup.ii.OnButtonEnter(n), () => ActionsPopup.ii.OnButtonExit(n));
			popup.buttons[i] = b;
			var entry = new ActionsPopup.PopUpButtons { buttonIndex = i, buttonObject = b };
			if (close)
			{
				entry.buttonAction = ActorActions.None;
				entry.Sprites = Sprites("Close");
				b.image.sprite = entry.Sprites.idle;
			}
			popup.PopUpButtonsList.Add(entry);
		}

		c = MakeCanvas("InventoryCanvas", true).gameObject;
		Inventory inv = c.AddComponent<Inventory>();
		inv.inventoryCanvas = c.GetComponent<Canvas>();
		// The inventory group starts at alpha 1, so the slots are visible from the start.
		inv.inventoryCanvasGroup = Group(c, 1);
		inv.raycaster = c.AddComponent<GraphicRaycaster>();
		// Four slots, indices 0 to 3, each captured in n for its callbacks.
		for (int i = 0; i < 4; i++)
		{
			int n = i;
			GameObject slot = Ui("Slot" + i + "Parent", c);
			Button frame = MakeButton("Slot" + i, slot, () => Inventory.ii.OpenSlotPopUp(n));
			Image item = Picture("Slot" + i + "Item", frame.gameObject, null);
			item.enabled = false;
			// The slot's popup buttons sit below the slot until it is raised; their art is not listed.
			MakeButton("Slot" + i + "Examine", frame.gameObject, () => Inventory.ii.ExamineItem(n)).image.sprite = null;
			MakeButton("Slot" + i + "Combine", frame.gameObject, () => Inventory.ii.CombineItem(n)).image.sprite = null;
			// The frame's own sprite is cleared as well, so an empty slot shows no image in Show.
			frame.image.sprite = null;
			inv.slots.Add(new Inventory.InventorySlot { parent = slot, slotGameObject = frame.gameObject, itemSpriteGO = item.gameObject });
		}
		c = MakeCanvas("PopoverCanvas", false).gameObject;
		// The popover lives on its own disabled canvas. inv.cam is the Main Camera made in Build.
		inv.popoverCanvas = c.GetComponent<Canvas>();
		inv.PopoverText = Label("PopoverText", c);
		inv.cam = Find("Main Camera").GetComponent<Camera>();

		c = MakeCanvas("MessageCanvas", true).gameObject;
		ScreenMessages messages = c.AddComponent<ScreenMessages>();
		// Both message labels start transparent, so Show leaves them out until their alpha rises.
		messages.screenTextTitle = Label("MessageTitle", c, "", 0);
		messages.screenTextSubtitle = Label("MessageSubtitle", c, "", 0);

		c = MakeCanvas("FadeCanvas", true).gameObject;
		CameraEffects effects = c.AddComponent<CameraEffects>();
		// The fade group starts at alpha 0, so Visible hides the black Fade image until the
		// group's alpha is raised.
		effects.overlay = Group(c, 0);
		Picture("Fade", c, "Black");

		c = MakeCanvas("DatalogCanvas", false).gameObject;
		DataLogGUI reader = c.AddComponent<DataLogGUI>();
		reader.cutsceneCamera = cutscene;
		reader.canvas = c.GetComponent<Canvas>();
		// The datalog reader is hidden twice, by a disabled canvas and by alpha 0, so both must
		// change before Show lists it.
		reader.canvasGroup = Group(c, 0);
		reader.animationSpeed = 0.3f;
		reader.titleField = Label("DatalogTitle", c);
		reader.subtitleField = Label("DatalogSubtitle", c);
		reader.bodyField = Label("DatalogBody", c);
		reader.usernameField = Label("DatalogUser", c);
		reader.portraitField = Picture("DatalogPortrait", c, null);
		MakeButton("DatalogClose", c, () => DataLogGUI.ii.Close());

		c = MakeCanvas("PMCanvas", false).gameObject;
		PrivateMessagesGUI pm = c.AddComponent<PrivateMessagesGUI>();
		pm.canvas = c.GetComponent<Canvas>();
		pm.canvasGroup = Group(c, 0);
		pm.usernameField = Label("PMUser", c);
		pm.bodyField = Label("PMBody", c);
		MakeButton("PMClose", c, () => PrivateMessagesGUI.ii.Close());

		c = MakeCanvas("DialogueCanvas", false).gameObject;
		DialogueGUI dialogue = c.AddComponent<DialogueGUI>();
		dialogue.canvas = c.GetComponent<Canvas>();
		for (int i = 0; i < 3; i++)
		{
			// Three choice buttons with empty labels. buttonText is each button's child label.
			Button b = MakeButton("Choice" + i, c, null, "");
			dialogue.Buttons.Add(new DialogueGUI.DialogueButton { button = b, buttonText = b.GetComponentInChildren<Text>() });
		}

		c = MakeCanvas("ZoomCanvas", false).gameObject;
		c.AddComponent<ExamineZoom>().canvas = c.GetComponent<Canvas>();
		MakeButton("ZoomClose", c, () => ExamineZoom.ii.Close());
		c = MakeCanvas("CloseUpCanvas", false).gameObject;
		c.AddComponent<ExamineCloseUP>().canvas = c.GetComponent<Canvas>();
		MakeButton("CloseUpClose", c, () => ExamineCloseUP.ii.Close());

		c = MakeCanvas("PicksCanvas", true).gameObject;
		ld37Inventory picks = c.AddComponent<ld37Inventory>();
		picks.itemsText = new Text[3];
		picks.itemButtons = new Button[3];
		// Three pick lines, each with a remove button carrying its own captured index.
		for (int i = 0; i < 3; i++)
		{
			int n = i;
			picks.itemsText[i] = Label("Pick" + i, c);
			picks.itemButtons[i] = MakeButton("Remove" + i, c, () => ld37Inventory.ii.RemoveObj(n));
		}

		c = MakeCanvas("EndingCanvas", false).gameObject;
		// The ending canvas starts disabled. Its FinalReview and Points labels are handed to ld37
		// in Build.
		Label("EndingTitle", c, "THE INTERVIEW - your review");
		Label("FinalReview", c);
		Label("Points", c);

		BuildPhablet(cutscene);
	}

	static void BuildPhablet(CutsceneCamera cutscene)
	{
		// Prefabs: kept active and outside every canvas, so their copies start active.
		GameObject prefabs = Make("Prefabs", root, 0, -200);
		// One list-button prefab is shared by the quest, datalog and inbox lists.
		GameObject listButton = MakeButton("ListButtonPrefab", prefabs, null, "").gameObject;
		GameObject pmMessage = Ui("PMMessagePrefab", prefabs);
		Label("PMMessageText", pmMessage);
		Picture("Portrait", Ui("Panel", pmMessage), null);
		// Removed so that Find does not resolve these generic names to the prefab's children.
		named.Remove("Panel");
		named.Remove("Portrait");

		GameObject c = MakeCanvas("PhabletCanvas", false).gameObject;
		PhabletGUI gui = c.AddComponent<PhabletGUI>();
		Phablet phablet = c.AddComponent<Phablet>();
		// The phablet and its GUI point at each other.
		phablet.gui = gui;
		gui.phablet = phablet;
		gui.cutsceneCamera = cutscene;
		gui.canvas = c.GetComponent<Canvas>();
		gui.canvasGroup = Group(c, 0);
		gui.animationSpeed = 0.3f;

		GameObject login = Ui("LoginPanel", c);
		Label("LoginText", login, "VELRALIX OS - press a tab");
		// The login screen has only a canvas group and no tab button.
		gui.LoginScreen = new PhabletGUI.PhabletCategory { canvasGroup = Group(login, 0) };

		GameObject quests = Ui("QuestsPanel", c);
		QuestTabletUIManager qm = quests.AddComponent<QuestTabletUIManager>();
		qm.leftButtonPrefab = listButton;
		qm.leftButtonPanel = Ui("QuestList", quests);
		qm.rightPanelTitle = Label("QuestTitle", quests);
		qm.rightPanelText = Label("QuestText", quests);
		gui.questTabletManager = qm;
		gui.Quests = Category("Quests", c, quests, null);

		GameObject logs = Ui("DatalogsPanel", c);
		ContentPanel content = logs.AddComponent<ContentPanel>();
		content.leftPanel = new ContentPanel.LeftPanel
		{
			buttonPanel = Ui("DatalogList", logs),
			buttonPrefab = listButton,
			rightPanel = new ContentPanel.RightPanel
			{
				title = Label("DatalogsTitle", logs), subtitle = Label("DatalogsSubtitle", logs),
				userName = Label("DatalogsUser", logs), body = Label("DatalogsBody", logs), portrait = Picture("DatalogsPortrait", logs, null)
			}
		};
		gui.Datalogs = Category("Datalogs", c, logs, content);

		GameObject inbox = Ui("InboxPanel", c);
		PmUIPopulator pmUi = inbox.AddComponent<PmUIPopulator>();
		// Users on the left and messages on the right, each a vertical layout group.
		pmUi.leftButtonPanel = Ui("PMUsers", inbox).AddComponent<VerticalLayoutGroup>();
		pmUi.rightButtonPanel = Ui("PMMessages", inbox).AddComponent<VerticalLayoutGroup>();
		pmUi.leftButtonPrefab = listButton;
		pmUi.rightButtonPrefab = pmMessage;
		pmUi.body = Label("PMInboxBody", inbox);
		gui.Inbox = Category("Inbox", c, inbox, null);

		GameObject options = Ui("GamePanel", c);
		// Font size runs from 8 to 32. The font type and subtitles sliders run from 0 to 1, and
		// subtitles has no extra callback, so only SliderBehaviour reacts to it.
		MakeSlider("FontSizeSlider", options, 8, 32, "FontSize", s => PhabletGUI.ii.UpdateFontSize(s));
		MakeSlider("FontTypeSlider", options, 0, 1, "FontType", s => PhabletGUI.ii.UpdateFontType(s));
		MakeSlider("SubtitlesSlider", options, 0, 1, "ShowSubtitles", null);
		gui.Game = Category("Game", c, options, null);
	}

	/// <summary>A phablet tab: its panel's canvas group and its menu button, which moves its label on hover.</summary>
	static PhabletGUI.PhabletCategory Category(string name, GameObject canvas, GameObject panel, ContentPanel content)
	{
		// The tab's label is the category name, so 'button Quests' finds it by its text.
		// HighlightMargin is the distance its label moves on hover.
		Button tab = MakeButton(name + "Tab", canvas, null, name);
		tab.gameObject.AddComponent<PhabletButtonEvents>().HighlightMargin = 12;
		return new PhabletGUI.PhabletCategory { mainMenuButton = tab, canvasGroup = Group(panel, 0), contentPanel = content };
	}

	// ---------- rooms ----------

	static Room MakeRoom(string name, float x, bool walkable)
	{
		GameObject go = Make(name, root, x, 0);
		// The room sprite is 20 by 10, centered on the room's x.
		go.AddComponent<SpriteRenderer>().sprite = new Sprite(name, 20, 10);
		Room room = go.AddComponent<Room>();
		room.roomName = name;
		// Every room fades in when it loads.
		room.OnLoadEvents.Add(Line("<FadeIn(5)>"));
		if (walkable)
		{
			GameObject area = Make(name + " Walkable Area", go);
			// A floor strip from x -8.5 to 8.5 and y -4.5 to -2, relative to the room.
			area.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-8.5f, -4.5f), new Vector2(8.5f, -4.5f), new Vector2(8.5f, -2), new Vector2(-8.5f, -2) };
			area.AddComponent<VELRALIX.Grid>();
			// Walls at x -9.2 and 9.2 are 0.5 wide, so their inner faces at 8.95 lie just past the
			// floor's edge at 8.5. They use the Walls layer that Defaults.wallLayer masks.
			foreach (float side in new[] { -9.2f, 9.2f })
			{
				GameObject wall = Make(name + (side < 0 ? " LeftWall" : " RightWall"), go, side, -2.5f);
				wall.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 6);
				wall.layer = Walls;
			}
		}
		return room;
	}

	static Room BuildInterviewRoom()
	{
		Room room = MakeRoom("InterviewRoom", 0, true);
		GameObject r = room.gameObject;
		// The desk stands in the walkable area: a notch cut into the floor polygon, walked around.
		Find("InterviewRoom Walkable Area").GetComponent<PolygonCollider2D>().points = new[] {
			new Vector2(-8.5f, -4.5f), new Vector2(8.5f, -4.5f), new Vector2(8.5f, -2), new Vector2(1.5f, -2),
			new Vector2(1.5f, -3.3f), new Vector2(-1.5f, -3.3f), new Vector2(-1.5f, -2), new Vector2(-8.5f, -2) };
		room.OnLoadEventsOnce.Add(Line("<MusicPlay(0)>\n<ScreenMessage(The Interview, Day one, 1)>\n[#intro01]::Player:: My first interview. I need three objects that tell my story.\n<QuestStart(FindKey)>"));

		// The four objects the interview can pick (keys of ObjectsReviews/ObjectsPoints in Quests.txt).
		foreach (var p in new[] { ("Plant", -7.5f, -2f, 1f, 2f), ("Coffee", 0.8f, -1.6f, 0.6f, 0.6f), ("Poster", -4f, 1.5f, 1.5f, 2f), ("Globe", 4f, -1.5f, 1f, 1f) })
		{
			// Tuple fields are the name, x, y, width and height.
			GameObject go = Obj(p.Item1, r, p.Item2, p.Item3, p.Item4, p.Item5);
			// Each object gets random examine text and a custom action whose sprites are named
			// Pick_idle, Pick_clicked and Pick_frame1.
			go.AddComponent<Examinable>().examineBehaviour = Examinable.examineType.RandomText;
			CustomAction pick = go.AddComponent<CustomAction>();
			pick.sprite_idle = new Sprite("Pick_idle", 1, 1);
			pick.sprite_clicked = new Sprite("Pick_clicked", 1, 1);
			pick.sprite_frame1 = new Sprite("Pick_frame1", 1, 1);
		}

		GameObject door = Obj("Door", r, 8, -1, 1.4f, 3);
		// Locked from the start, with its locked message. Lockable and Exit are added after
		// Openable.
		door.AddComponent<Openable>().OpenableState = OpenableStates.Locked;
		door.GetComponent<Openable>().OnLockedEvents.Add(Line("It's locked. It opens once I have picked three objects."));
		door.AddComponent<Lockable>();
		door.AddComponent<Exit>();
		// The sweet spot sits 1 unit toward the room from the door at x 8.
		door.GetComponent<InteractiveObject>().sweetSpotCoordinates = new Vector2(-1, -1.5f);

		// The desk box spans x -1.5 to 1.5 and y -3.3 to -2 (center -2.65, height 1.3), exactly
		// the notch cut from the floor above.
		Examinable desk = Obj("Desk", r, 0, -2.65f, 3, 1.3f).AddComponent<Examinable>();
		desk.examineText = new[] { "My desk. Tidy, for once.", "Still tidy.", "I should stop staring at my desk." };
		// Marked as an obstacle as well as being cut out of the floor.
		desk.GetComponent<InteractiveObject>().obstacle = true;

		Openable drawer = Obj("Drawer", r, -3, -2.5f, 0.8f, 0.8f).AddComponent<Openable>();
		// Closed, not locked, so it opens without the key.
		drawer.OpenableState = OpenableStates.Closed;
		drawer.OnOpenEvents.Add(Line("Only old pens in here."));
		drawer.OnCloseEvents.Add(Line("<ScreenMessage(Drawer, closed, 0.5)>"));

		Openable cabinet = Obj("Cabinet", r, 6, -1.5f, 1, 2).AddComponent<Openable>();
		cabinet.OpenableState = OpenableStates.Locked;
		cabinet.OnLockedEvents.Add(Line("The cabinet is locked."));
		cabinet.OnOpenEvents.Add(Line("Empty. Someone got here first."));
		cabinet.gameObject.AddComponent<Lockable>();
		// The popup offers an openable only Exit or a locked Open, so these open and close with one click.
		foreach (Openable o in new[] { drawer, cabinet })
		{
			o.interactiveObject.interactionMode = InteractionMode.OneClick;
			o.interactiveObject.OneClickAction = ActorActions.Open;
		}

		// Lies at (-5.5, -3.6), inside the floor strip.
		GameObject key = Obj("Key", r, -5.5f, -3.6f, 0.5f, 0.3f);
		key.AddComponent<Examinable>().examineText = new[] { "A small brass key." };
		Item keyItem = key.AddComponent<Item>();
		// The player walks to the key before taking it.
		keyItem.MoveActorBeforeAction = true;
		keyItem.inventorySprite = new Sprite("Key_inventory", 1, 1);
		keyItem.afterTakeEvents.Add(Line("A key! [FindKey.P.KeyFound = true]\n<QuestUpdate(FindKey, I found a key.)>"));
		// Combining the key with the cabinet runs a script that unlocks it by name.
		// afterCombineEvents is an empty list, not left null.
		var combine = new Item.TargetItems { TargetObject = cabinet.GetComponent<InteractiveObject>(), destroyAfterCombine = Item.DestroyAfterCombine.This };
		combine.onCombineEvents = new List<Script> { Line("The key fits.\n<Unlock(Cabinet)>") };
		combine.afterCombineEvents = new List<Script>();
		keyItem.ItemsToCombine.Add(combine);

		OnOffSwitch lamp = Obj("Lamp", r, -6, 0.5f, 0.8f, 1).AddComponent<OnOffSwitch>();
		lamp.switchState = SwitchStates.Off;
		lamp.turningOnEvents = new List<GameEvent> { Line("<Animate(Lamp, On)>\nLight!") };
		lamp.turningOffEvents = new List<GameEvent> { Line("<Animate(Lamp, Off)>") };
		Animator anim = lamp.gameObject.AddComponent<Animator>();
		anim.defaultState = "Off";
		anim.clipLength = 0;
		// The On state's behaviour sets Lit to true, which ShowObject prints among the animator's
		// bools. clipLength 0 for the lamp.
		anim.behaviours["On"] = new List<StateMachineBehaviour> { new SetParam { parameter = "Lit", state = true } };
		anim.behaviours["Off"] = new List<StateMachineBehaviour> { new PrintHash() };

		Obj("Radio", r, 2.5f, -1.2f, 0.6f, 0.4f).AddComponent<Usable>();
		DataCube cube = Obj("DataCube", r, 5, -3.5f, 0.5f, 0.5f).AddComponent<DataCube>();
		// The cube opens log LOG002. It is tinted white, or dark grey (80, 80, 80) when disabled.
		cube.dataLogID = "LOG002";
		cube.tint = new Color32(255, 255, 255, 255);
		cube.DisabledTint = new Color32(80, 80, 80, 255);
		cube.gameObject.AddComponent<Animator>();

		Examinable shelf = Obj("Shelf", r, -1.5f, 2.5f, 2, 1.5f).AddComponent<Examinable>();
		shelf.examineBehaviour = Examinable.examineType.ZoomContainer;
		// The book is a child of the shelf, at local (-0.5, 0), so its world position is (-2,
		// 2.5).
		Examinable book = Obj("Book", shelf.gameObject, -0.5f, 0, 0.4f, 0.6f).AddComponent<Examinable>();
		book.examineText = new[] { "An atlas with my notes in the margins." };
		shelf.childObjects.Add(book.GetComponent<InteractiveObject>());

		Examinable painting = Obj("Painting", r, 1.5f, 2.5f, 1.5f, 1).AddComponent<Examinable>();
		painting.examineBehaviour = Examinable.examineType.CloseUp;
		// The close-up content sits 50 units below the room.
		GameObject closeUp = Make("PaintingCloseUp", r, 0, -50);
		closeUp.AddComponent<SpriteRenderer>().sprite = new Sprite("PaintingCloseUp", 6, 4);
		// The signature's local (2, -1.5) under the close-up puts it at world (2, -51.5).
		Obj("Signature", closeUp, 2, -1.5f, 1, 0.5f).AddComponent<Examinable>().examineText = new[] { "Signed: V." };
		painting.closeUpObject = closeUp;

		Examinable window = Obj("Window", r, 6, 2.5f, 2, 1.5f).AddComponent<Examinable>();
		window.examineBehaviour = Examinable.examineType.LinearThenLastText;
		window.examineText = new[] { "Stars, as far as I can see.", "More stars." };
		ObjectEvent stars = window.gameObject.AddComponent<ObjectEvent>();
		stars.interactiveObject = window.GetComponent<InteractiveObject>();
		// Fires on Examine, with its one action starting after 0.2 seconds.
		CutScene drift = new CutScene { triggerAction = ActorActions.Examine, Actions = new List<CutSceneAction>() };
		drift.Actions.Add(new CutSceneEventAction { startDelay = 0.2f, gameEvent = Line("<ScreenMessage(Window, the station drifts on, 1)>") });
		stars.gameEvents.Add(drift);
		InfiniteStarfieldBitmap first = null;
		// Two starfield tiles 20 apart, each as wide as the room. The first learns of the second
		// only when the second is made, and the two then point at each other.
		foreach (float x in new[] { 0f, 20f })
		{
			GameObject tile = Make(x == 0 ? "Starfield1" : "Starfield2", r, x, 0);
			tile.AddComponent<SpriteRenderer>().sprite = new Sprite("Starfield", 20, 10);
			InfiniteStarfieldBitmap s = tile.AddComponent<InfiniteStarfieldBitmap>();
			s.animate = true;
			s.speed = new Vector2(-0.02f, 0);
			s.Room = r;
			s.RoomSprite = r.GetComponent<SpriteRenderer>().sprite;
			if (first == null)
				first = s;
			else
			{
				s.otherStarfield = first.gameObject;
				first.otherStarfield = tile;
			}
		}

		Make("Dust", r).AddComponent<ParticleSystem>();
		// The dust simulation runs at half speed.
		Find("Dust").AddComponent<ParticleSimulationSpeed>().SimulationSpeed = 0.5f;
		GameObject sign = Make("Sign", r, -8, 3.5f);
		sign.AddComponent<MeshRenderer>();
		// Sorting layer and order are set through the exposer, on a plain mesh renderer.
		SortingLayerExposer exposer = sign.AddComponent<SortingLayerExposer>();
		exposer.SortingLayerName = "Foreground";
		exposer.SortingOrder = 5;
		return room;
	}

	static void BuildActors(Room room)
	{
		// The player starts at (-6, -3), inside the interview room's floor.
		GameObject go = Make("Player", root, -6, -3);
		Player player = go.AddComponent<Player>();
		player.Name = "me";
		// The state its layer (0) says: not a hotspot, so a load keeps it so.
		player.State = ObjectStates.NonInteractive;
		player.bodyAnimator = go.AddComponent<Animator>();
		player.bodySpriteRenderer = go.AddComponent<SpriteRenderer>();
		player.bodySpriteRenderer.sprite = new Sprite("Player", 1, 3);
		// The head sits 2.7 above the feet. The body box below, with offset 1.5 and height 3,
		// spans from the feet to 3 above them.
		GameObject head = Make("PlayerHead", go, 0, 2.7f);
		player.headSpriteRenderer = head.AddComponent<SpriteRenderer>();
		player.headSpriteRenderer.sprite = new Sprite("Head", 0.8f, 0.8f);
		head.AddComponent<Animator>().clipLength = 0;
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(1, 3);
		box.offset = new Vector2(0, 1.5f);
		PlayerMovement move = go.AddComponent<PlayerMovement>();
		move.player = go;
		move.boxCollider = box;
		// The speech anchor sits at 3.5, above the head. The mouth animator starts in REST with
		// clipLength 0.
		move.playerSpeechParent = Make("PlayerSpeech", go, 0, 3.5f);
		GameObject mouth = Make("PlayerMouth", go, 0.2f, 2.6f);
		mouth.AddComponent<SpriteRenderer>().sprite = new Sprite("Mouth", 0.2f, 0.1f);
		Animator m = mouth.AddComponent<Animator>();
		m.defaultState = "REST";
		m.clipLength = 0;
		mouth.AddComponent<ActorMouthController>();
		player.voice = go.AddComponent<AudioSource>();
		player.voiceClips.Add(new AudioClip("intro01", 1.5f));
		// The phoneme text and the voice clip share the name intro01.
		TextAsset phonemes = new TextAsset("MBP,0\nO,0.5\nE,1");
		phonemes.name = "intro01";
		player.phonemeFiles.Add(phonemes);
		player.room = room;

		// Built as an actor, so no InteractiveObject is added. The offset of 1.25 makes its
		// 2.5-high box start at its feet, and its Interactive layer is set by hand.
		GameObject ed = Obj("Editor", room.gameObject, 3, -3, 1, 2.5f, true);
		ed.GetComponent<BoxCollider2D>().offset = new Vector2(0, 1.25f);
		NPC editor = ed.AddComponent<NPC>();
		editor.canBeTalked = true;
		editor.Name = "the editor";
		editor.greeting = "Hello, rookie.";
		editor.speechTextColor = Color.yellow;
		ed.layer = Interactive;
		// The editor's dialogue is the one Dialogue text loaded into Defaults.
		ed.AddComponent<Dialogue>().DialogueText = defaults.Dialogues["Dialogue"];

		Actor narrator = Make("Narrator", root).AddComponent<Actor>();
		// Dialogue lines name their speakers by these keys.
		defaults.DialoggerActors["Player"] = player;
		defaults.DialoggerActors["Narrator"] = narrator;
		defaults.DialoggerActors["Editor"] = editor;
	}
}

/// <summary>
/// What an EventTrigger set up in the scene does: calls the given handlers on pointer enter and exit.
/// </summary>
public class PointerRelay : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	/// <summary>
	/// Filled by Set. Each popup button gets one in Scene.BuildUI, and Program.Hover reaches it
	/// through the two interfaces.
	/// </summary>
	Action enter, exit;

	public void Set(Action onEnter, Action onExit)
	{
		enter = onEnter;
		exit = onExit;
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		enter();
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		exit();
	}
}
