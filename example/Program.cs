/*
 * Drives the game from standard input with no real engine loop. After Scene.Build and one first
 * frame, each input line loses any trailing comment, is echoed with the current game time and is
 * dispatched by Run to a command. Commands move the mouse, press keys, invoke UI buttons or
 * inspector methods, or print state. Time only passes through Frame, which advances the engine by
 * the fixed Step, so Wait, Click and Key turn durations into whole frame counts. Commands reach
 * objects by name through Scene.Find, so the scene must be built before the first command runs.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VELRALIX;

/// <summary>
/// Plays the engine's part: builds the scene, runs its frames at a fixed step and delivers the
/// player's input, one command a line from standard input (see README.md).
/// </summary>
public static class Program
{
	/// <summary>
	/// Thirty frames a second. Wait rounds durations to whole multiples of this, and Key never
	/// holds a key for less than one step.
	/// </summary>
	public const float Step = 1f / 30f;

	public static void Main()
	{
		// Sets invariant culture for this thread and for new ones, so the time echo and every
		// number printed by Show use '.' as the decimal separator on any machine.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scene.Build();
		// One frame runs before any input is read, so the first echoed time already counts one
		// step of the built scene.
		Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			int hash = line.IndexOf('#');
			// A '#' starts a comment only at the very start of the line or after whitespace, so a
			// '#' inside a word, as in script text, is kept.
			if (hash == 0 || (hash > 0 && char.IsWhiteSpace(line[hash - 1])))
				line = line.Substring(0, hash);
			line = line.Trim();
			if (line.Length == 0)
				continue;
			// Time.time is printed to two decimals, so after a one-second wait from start the echo
			// reads like '> [1.03s] ...'.
			Console.WriteLine(string.Format("> [{0:0.00}s] {1}", Time.time, line));
			// Any exception from a command, such as an IndexOutOfRange from a missing argument or
			// a null reference from an unknown object name, is printed as one '!' line, and
			// reading goes on.
			try
			{
				Run(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("! " + e.Message);
			}
		}
	}

	static void Run(string line)
	{
		// A null separator splits on any whitespace. w[0] is the command and rest is the text
		// after it, trimmed, so names with spaces such as 'Main Camera' reach Point, Button, Hover
		// and ShowObject whole.
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		string rest = line.Substring(w[0].Length).Trim();
		switch (w[0])
		{
			case "wait": Wait(F(w[1])); break;
			case "click":
				// Exactly two words after 'click', the first a number, are read as world x and y
				// with z 0. Anything else is taken as an object name.
				if (w.Length == 3 && float.TryParse(w[1], out float x)) PointAt(new Vector3(x, F(w[2]), 0));
				else Point(rest);
				Click();
				break;
			// One frame after moving the mouse, so the scene has run once with the new position
			// before the next command.
			case "point": Point(rest); Frame(); break;
			// Without a duration the key is held for a single step.
			case "key": Key(w[1], w.Length > 2 ? F(w[2]) : Step); break;
			case "button": Button(rest); break;
			case "hover": Hover(rest, true); break;
			case "leave": Hover(rest, false); break;
			case "slider": Scene.Get<Slider>(w[1]).value = F(w[2]); break;
			case "inspector": Inspector(w[1], w.Skip(2).ToArray()); break;
			// The two characters backslash and n become real newlines, so a multi-line script fits
			// on one input line.
			case "script": RunScript(rest.Replace("\\n", "\n")); break;
			// The InputType name is matched case-insensitively, and an unknown name throws, which
			// Main reports.
			case "input": Controls.ii.inputType = (InputType)Enum.Parse(typeof(InputType), w[1], true); break;
			case "show": if (rest.Length > 0) ShowObject(rest); else Show(); break;
			default: Console.WriteLine("! unknown command " + w[0]); break;
		}
	}

	/// <summary>
	/// A bad number throws FormatException, which Main turns into an error line.
	/// </summary>
	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The only place the engine advances: Wait, Click and Key all pass time through this, one Step
	/// per call.
	/// </summary>
	public static void Frame()
	{
		Engine.Frame(Step);
	}

	/// <summary>Runs frames for that much game time.</summary>
	public static void Wait(float seconds)
	{
		// The frame count is rounded: 1 second gives 30 frames, 0.1 gives 3, and 0.01 gives 0.3,
		// which rounds to 0, so no frame runs at all.
		for (int i = (int)Math.Round(seconds / Step); i > 0; i--)
			Frame();
	}

	/// <summary>Puts the mouse over a world point.</summary>
	public static void PointAt(Vector3 world)
	{
		// The screen point depends on where the main camera is and on its size at this moment.
		Input.SetMousePosition(Camera.main.WorldToScreenPoint(world));
	}

	/// <summary>Puts the mouse over a scene object: its collider's center, else its position.</summary>
	public static void Point(string name)
	{
		GameObject go = Scene.Find(name);
		Collider2D col = go.GetComponent<Collider2D>();
		// For an offset collider the two differ. The player's box is offset 1.5 up, so pointing at
		// the player at (-6, -3) aims at (-6, -1.5).
		PointAt(col != null ? col.bounds.center : go.transform.position);
	}

	/// <summary>Holds mouse button 0 for one frame and releases it the next.</summary>
	public static void Click()
	{
		// Press and release fall on separate frames, so the down and the up are each seen in a
		// frame of their own.
		Input.SetMouseButton(0, true);
		Frame();
		Input.SetMouseButton(0, false);
		Frame();
	}

	public static void Key(string name, float seconds)
	{
		// 'left' and 'right' are shorthands for the arrow keys; any other name is parsed as a
		// KeyCode, ignoring case.
		KeyCode key = name == "left" ? KeyCode.LeftArrow : name == "right" ? KeyCode.RightArrow : (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
		Input.SetKey(key, true);
		Wait(Math.Max(seconds, Step));
		Input.SetKey(key, false);
		// One more frame after the release, so the key-up is seen before the next command.
		Frame();
	}

	/// <summary>What the EventSystem does on a click: invokes the onClick of an active, enabled,
	/// interactable button, found by name, by its label's text or by its action sprite (Examine_idle: "Examine").</summary>
	public static void Button(string name)
	{
		// The Find guard keeps Get from running on a missing object. A name that is not a scene
		// object leaves b null and falls through to the canvas search.
		Button b = Scene.Find(name) != null ? Scene.Get<Button>(name) : null;
		// Canvases are searched in creation order and disabled ones are skipped. Once b is set,
		// later canvases are not searched, so the earliest match wins.
		foreach (Canvas c in Scene.Canvases)
			if (b == null && c.isActiveAndEnabled)
				b = c.GetComponentsInChildren<Button>().FirstOrDefault(other => other.GetComponentInChildren<Text>()?.text == name
					|| (other.image.sprite != null && other.image.sprite.name == name + "_idle"));
		// A button that is found but inactive or not interactable gets the same message as one not
		// found.
		if (b == null || !b.isActiveAndEnabled || !b.interactable)
			Console.WriteLine("! no clickable button " + name);
		else
			b.onClick.Invoke();
	}

	public static void Hover(string name, bool enter)
	{
		// Every pointer handler on the object is called with a fresh PointerEventData. For popup
		// buttons this reaches PointerRelay and so the popup's enter and exit actions.
		foreach (Component c in Scene.Find(name).GetComponents<Component>())
		{
			if (enter && c is IPointerEnterHandler e) e.OnPointerEnter(new PointerEventData());
			if (!enter && c is IPointerExitHandler x) x.OnPointerExit(new PointerEventData());
		}
	}

	/// <summary>Presses an inspector button: a [Show] method of VELRALIXDebugConsole, or "Object.Method"
	/// on a component of that scene object. The last parameter takes the rest of the words.</summary>
	public static void Inspector(string method, string[] args)
	{
		// The debug console on Managers is the default target. Without a dot in the name, only its
		// methods are searched.
		Component target = Scene.Find("Managers").GetComponent<VELRALIXDebugConsole>();
		int dot = method.IndexOf('.');
		MethodInfo mi = null;
		// With a dot, the text before it names the object and all of its components are searched.
		// When there is no dot, dot is -1, so Substring(dot + 1) is the whole name.
		foreach (Component c in dot < 0 ? new[] { target } : Scene.Find(method.Substring(0, dot)).GetComponents<Component>())
			foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (mi == null && m.Name == method.Substring(dot + 1) && m.GetParameters().Length <= args.Length && (m.GetParameters().Length > 0 || args.Length == 0))
				{
					mi = m;
					target = c;
				}
		ParameterInfo[] ps = mi.GetParameters();
		object[] values = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++)
		{
			// The last parameter takes all remaining words: words a b c for two parameters give
			// 'a' and 'b c'.
			string a = i == ps.Length - 1 ? string.Join(" ", args.Skip(i)) : args[i];
			Type t = ps[i].ParameterType;
			// Strings pass through as they are. Component-typed parameters take the named object's
			// first component of that type. Anything else goes through Convert.ChangeType in
			// invariant culture, so '2.5' becomes 2.5 for a float.
			values[i] = t == typeof(string) ? a : typeof(Component).IsAssignableFrom(t) ? Scene.Find(a).GetComponents<Component>().First(t.IsInstanceOfType) : Convert.ChangeType(a, t, CultureInfo.InvariantCulture);
		}
		mi.Invoke(target, values);
	}

	/// <summary>Begin on a Script with this inline text, the active room as its caller.</summary>
	public static void RunScript(string text)
	{
		new Script { useFile = false, scriptText = text, callerAction = RoomManager.ii.ActiveRoom }.Begin();
	}

	static string P(Vector3 v)
	{
		// Only x and y are printed, with up to two decimals and trailing zeros dropped: (1.5, -3).
		return string.Format("({0:0.##}, {1:0.##})", v.x, v.y);
	}

	/// <summary>Shown unless transparent or under a canvas group at alpha 0.</summary>
	static bool Visible(Graphic g)
	{
		if (!g.isActiveAndEnabled || g.color.a <= 0)
			return false;
		// Walks from the graphic up to the root, so a canvas group at alpha 0 anywhere above it
		// hides it, even when the graphic's own color is opaque.
		for (Transform t = g.transform; t != null; t = t.parent)
		{
			CanvasGroup group = t.GetComponent<CanvasGroup>();
			if (group != null && group.alpha <= 0)
				return false;
		}
		return true;
	}

	/// <summary>What the screen shows now.</summary>
	public static void Show()
	{
		Player p = Player.ii;
		Camera main = Camera.main, cut = CutsceneCamera.ii.cam;
		Console.WriteLine(string.Format("  room {0}; player at {1} facing {2}{3}; mode {4}", RoomManager.ii.ActiveRoom.roomName,
			P(p.transform.position), p.FACINGRIGHT ? "right" : "left", p.WALKING ? ", walking" : "", GameState.ii.GAME_MODE));
		Console.WriteLine(string.Format("  camera {0} size {1:0.##}; cutscene camera {2}{3} size {4:0.##}", P(main.transform.position),
			main.orthographicSize, cut.enabled ? "on at " : "off at ", P(cut.transform.position), cut.orthographicSize));
		// Only active canvases are listed. A canvas with no visible non-blank text and no visible
		// sprite image is left out.
		foreach (Canvas c in Scene.Canvases)
		{
			if (!c.isActiveAndEnabled)
				continue;
			// Newlines in texts are printed as \n, so each canvas stays on one line.
			string texts = string.Join(" ", c.GetComponentsInChildren<Text>().Where(t => Visible(t) && t.text.Trim() != "").Select(t => "\"" + t.text.Replace("\n", "\\n") + "\""));
			string images = string.Join(" ", c.GetComponentsInChildren<Image>().Where(i => Visible(i) && i.sprite != null).Select(i => i.sprite.name));
			if (texts != "" || images != "")
				Console.WriteLine("  [" + c.name + "] " + texts + (images != "" ? " | images: " + images : ""));
		}
		// Empty slots print '-'. The player's selected item is marked, and a slot with its popup
		// open is noted.
		Console.WriteLine("  inventory: " + string.Join(", ", Inventory.ii.slots.Select(s => (s.item == null ? "-" : s.item.name + (p.SelectedInventoryObject == s.item ? " (selected)" : "")) + (s.isPopupOpen ? " (raised: Examine, Combine)" : ""))));
		JukeBox juke = JukeBox.ii;
		// The clip name and volume are shown only while the source is playing.
		Console.WriteLine("  music: " + (juke.audioSource.isPlaying ? juke.audioSource.clip.name + " playing, volume " + juke.audioSource.volume.ToString("0.##") : "none"));
	}

	/// <summary>One object's state: position, layer and what its components hold.</summary>
	public static void ShowObject(string name)
	{
		GameObject go = Scene.Find(name);
		// 'inactive, ' appears only when the object is not active in the hierarchy.
		Console.WriteLine(string.Format("  {0}: {1}at {2} layer {3}", name, go.activeInHierarchy ? "" : "inactive, ", P(go.transform.position), go.layer));
		foreach (Component c in go.GetComponents<Component>())
		{
			// The first case whose type matches decides the line, so a component matching several
			// cases shows only the earliest one. Components matching none are skipped.
			string s = c switch
			{
				Animator a => "state " + a.currentState + string.Concat(a.bools.Select(kv => ", " + kv.Key + "=" + kv.Value)),
				ParticleSystem ps => (ps.isPlaying ? "playing" : "stopped") + ", speed " + ps.playbackSpeed,
				Renderer r => (r.enabled ? "shown" : "hidden") + ", layer " + r.sortingLayerName + " order " + r.sortingOrder,
				RectTransform rt => "offsetMin " + P(rt.offsetMin),
				Openable o => o.OpenableState.ToString(),
				OnOffSwitch sw => sw.switchState.ToString(),
				Item i => i.Taken ? "taken" : "not taken",
				BaseObject b => b.State + ", actions " + string.Join("/", b is InteractiveObject io ? io.allowedActions : new System.Collections.Generic.List<ActorActions>())
					+ (b.Properties.Count > 0 ? ", properties " + string.Join(" ", b.Properties.Select(kv => kv.Key + "=" + kv.Value)) : ""),
				Text t => "\"" + t.text + "\" size " + t.fontSize + (t.font != null ? " font " + t.font.name : ""),
				Slider sl => "value " + sl.value,
				Camera cam => (cam.enabled ? "on" : "off") + ", size " + cam.orthographicSize,
				_ => null
			};
			if (s != null)
				Console.WriteLine("    " + c.GetType().Name + ": " + s);
		}
	}
}
