/*
 * Holds the scene's shared lookup data, reached through the ii accessor, which searches the scene
 * for a Defaults on first use and caches it. GetActionUIButtonSprite chooses a popup button's
 * sprites, checking a CustomAction first, then a locked Openable, then the ActionSprites table.
 * The two default-line getters each return one random entry of their list.
 */
using UnityEngine;
using System.Collections.Generic;
using Vexe.Runtime.Types;

namespace VELRALIX
{
	/// <summary>
	/// Scene-wide layers, registries by key (objects, rooms, actors, colours, dialogues, fonts),
	/// action button sprites and default speech lines.
	/// </summary>
	public class Defaults : BaseBehaviour
	{
		public LayerMask InteractiveLayer;
		public LayerMask InteractiveInZoomLayer;
		public LayerMask NonInteractiveLayer;
		public LayerMask HiddenLayer;
		public LayerMask wallLayer;

		public SerializableDictionary<string, BaseObject> interactiveObjects = new SerializableDictionary<string, BaseObject>();
		public SerializableDictionary<string, Room> Rooms = new SerializableDictionary<string, Room>();
		public SerializableDictionary<string, Actor> DialoggerActors = new SerializableDictionary<string, Actor>();
		public SerializableDictionary<string, Color> Colors = new SerializableDictionary<string, Color>();
		public SerializableDictionary<string, TextAsset> Dialogues = new SerializableDictionary<string, TextAsset>();
		public List<Font> Fonts = new List<Font>();

		[Comment("The popup button sprites of each action.", true)]
		public SerializableDictionary<ActorActions, UISpriteAnimations> ActionSprites = new SerializableDictionary<ActorActions, UISpriteAnimations>();
		[Comment("The Open button sprites of a locked object.", true)]
		public UISpriteAnimations LockedSprites;

		[Comment("Lines said when examining with defaults, one picked at random.", true)]
		public List<string> ExamineDefaults = new List<string>();
		[Comment("Lines said when an item can't be used with an object, one picked at random.", true)]
		public List<string> UnUsableDefaults = new List<string>();

		private static Defaults _ii = null;
		public static Defaults ii
		{
			get
			{
				if(_ii==null)
				{
					// The search runs only while the cache is null; under Unity's equality a
					// destroyed instance counts as null, so a new search runs then.
					_ii = (Defaults) FindObjectOfType(typeof(Defaults));
				}
				return _ii;
			}
		}

		/// <summary>
		/// The three sprites of an animated popup button.
		/// </summary>
		[System.Serializable]
		public class UISpriteAnimations
		{
			public Sprite idle;
			public Sprite clicked;
			public Sprite frame1;
		}

		/// <summary>
		/// A CustomAction brings its own sprites; a locked Open shows the lock.
		/// </summary>
		public UISpriteAnimations GetActionUIButtonSprite(ActorActions action, InteractiveObject obj)
		{
			if(action == ActorActions.Custom)
			{
				CustomAction custom = obj.GetComponent<CustomAction>();
				// A new wrapper is built on each call from the CustomAction's three sprites, so
				// editing the result leaves the CustomAction's fields alone.
				UISpriteAnimations sprites = new UISpriteAnimations();
				sprites.idle = custom.sprite_idle;
				sprites.clicked = custom.sprite_clicked;
				sprites.frame1 = custom.sprite_frame1;
				return sprites;
			}
			// The && means the Openable is read only for Open, so objects without one are fine for
			// other actions.
			if(action == ActorActions.Open && obj.GetComponent<Openable>().OpenableState == OpenableStates.Locked)
			{
				return LockedSprites;
			}
			// Every other action, an unlocked Open included, takes its entry from this table.
			return ActionSprites[action];
		}

		public string GetExamineDefaults()
		{
			// With int bounds Random.Range excludes the max, so three lines give index 0, 1 or 2;
			// an empty list gives index 0 and the lookup throws.
			return ExamineDefaults[Random.Range(0, ExamineDefaults.Count)];
		}

		public string GetUnUsableDefaults()
		{
			return UnUsableDefaults[Random.Range(0, UnUsableDefaults.Count)];
		}
	}
}
