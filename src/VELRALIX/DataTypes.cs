/*
 * Defines serializable game events that run as Unity coroutines through CutsceneController.ii.
 * Each subclass overrides IExecute, does its work (parsing script text with GameEventParser,
 * moving or zooming the cutscene camera, switching rooms, showing dialogue or messages) and then
 * sets isDone. Script picks file or inline text and hands it to a new CutSceneScript or
 * QuickScript. Those split the text into pieces and feed each piece, in order, to one parser that
 * shares callerAction and callerBaseObject. Camera events share CutsceneCamera.ii and its
 * ZOOMING_TO flag: ZoomTo sets it and checks it every step, while CloseOn and PanCloseOn clear it,
 * so starting either of them stops a running ZoomTo.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;
using Vexe.Runtime.Types;

namespace VELRALIX
{
	/// <summary>
	/// Base of every event. The default IExecute only waits 0.001 s and never sets isDone, so each
	/// subclass that callers wait on has to set it itself.
	/// </summary>
	[System.Serializable]
	public class GameEvent
	{
		[Serialize, Hide]public ActorActions triggerAction;
		[Serialize, Hide]public Actions callerAction;
		public BaseObject callerBaseObject;
		public bool Disable;
		/// <summary>
		/// Set to false at the start of a CutSceneScript or QuickScript run. If set during the run,
		/// the loop still walks every remaining piece but parses none of them.
		/// </summary>
		[Hide]public bool Break;

	    [Serialize, Hide]
	    public bool isDone { get; set; }

	    public virtual IEnumerator IExecute()
		{
			yield return new WaitForSeconds(0.001f);
		}

	    public virtual void Execute()
	    {
	    }
	}

	[System.Serializable]
	public class Script : GameEvent
	{
		[VisibleWhen("useFile")]
		[Comment("The File to load for this script")]public TextAsset scriptFile;
		public bool runOnce;
		[Hide]public bool hasRun;
		public bool useFile = true;

		[Paragraph]
		[VisibleWhen("!useFile")]
		[Comment("If use File is false, write the script below")]
		public string scriptText;

		/// <summary>
		/// Builds the inspector label. For example, a disabled script using a file named Intro
		/// gives "(Disabled) Intro". When neither source is usable the whole text becomes "Empty
		/// Script", dropping the disabled prefix. Inline text is shortened by Truncate(40) and its
		/// newlines become spaces so the label stays on one line.
		/// </summary>
		public override string ToString()
		{
			string text = string.Empty;
			if (Disable)
				text = "(Disabled) ";
			// Unity's Object-to-bool conversion is false for an unassigned or destroyed asset.
			if (useFile && scriptFile)
				text += scriptFile.name;
			else if (!useFile && !string.IsNullOrEmpty(scriptText))
				text += scriptText.Truncate(40).Replace('\n',' ');
			else
				text = "Empty Script";
			return text;
		}
		/// <summary>
		/// Starts the run without waiting for it, so the call returns at once.
		/// </summary>
		public void Begin()
		{
			CutsceneController.ii.StartChildCoroutine(IExecute());
		}

		/// <summary>
		/// Each call builds a fresh runner that copies the caller fields and waits for it. isDone
		/// is set even when the chosen source is empty and nothing ran.
		/// </summary>
		public override IEnumerator IExecute()
		{
			if (useFile)
			{
				if (scriptFile)
				{
					CutSceneScript c = new CutSceneScript
					{
					    callerAction = callerAction,
					    cutsceneScript = scriptFile,
					    callerBaseObject = callerBaseObject
					};
				    // The new runner's runOnce defaults to false, so this run is never skipped by
				    // the runner's own run-once check.
				    yield return CutsceneController.ii.StartCoroutine(c.IExecute());
				}
			}
			else
			{
				if (!string.IsNullOrEmpty(scriptText))
				{
					QuickScript c = new QuickScript
					{
					    callerAction = callerAction,
					    cutsceneScript = scriptText,
					    callerBaseObject = callerBaseObject
					};
				    yield return CutsceneController.ii.StartCoroutine(c.IExecute());
				}
			}

			isDone = true;
		}
	}

	[System.Serializable]
	public class CutSceneScript : GameEvent
	{
		public TextAsset cutsceneScript;
		public bool runOnce;
		public bool hasRun;

		[Show]
		public void Begin()
		{
			CutsceneController.ii.StartChildCoroutine(IExecute());
		}
		/// <summary>
		/// Steps run in a fixed order: clear Break, apply the run-once check, process conditionals,
		/// split, then parse each piece and wait for it. A skipped run exits before isDone is
		/// touched. hasRun is set even when the processed text is empty.
		/// </summary>
		public override IEnumerator IExecute()
		{
			Break = false;
			if (runOnce && hasRun)
				yield break;

			StartCutscene();
			// Reads cutsceneScript.text, so the asset has to be assigned before the run.
			string script = Utilities.ProcessConditionals(cutsceneScript.text);

			if (!string.IsNullOrEmpty(script))
			{
				// One parser serves every piece, so state it keeps, such as the current actor,
				// carries from one piece to the next.
				GameEventParser parser = new GameEventParser();

				parser.callerAction = callerAction;
				parser.callerEvent = this;
				parser.callerBaseObject = callerBaseObject;

				var splittedText = Utilities.splitString(script);

				for (int i = 0; i < splittedText.Length; i++)
				{
					if (Break)
						continue;
					yield return CutsceneController.ii.StartCoroutine(parser.IParseGameEvent(splittedText[i]));
				}
				yield return new WaitForSeconds(0.001f);
			}

			hasRun = true;
			StopCutscene();
			isDone = true;
		}
		/// <summary>
		/// True only when the script is marked runOnce and has already finished a run.
		/// </summary>
		public bool HasRunOnce()
		{
			return runOnce && hasRun;
		}
		public static void StartCutscene()
		{
		}
		public static void StopCutscene()
		{
		}

	    public override void Execute()
	    {
	    }
	}

	[System.Serializable]
	public class QuickScript : GameEvent
	{
		[Paragraph]
		public string cutsceneScript;
		public bool runOnce;
		[Hide]
		public bool hasRun;

		public void Begin()
		{
			CutsceneController.ii.StartChildCoroutine(IExecute());
		}
		public override IEnumerator IExecute()
		{
			Break = false;
			if(runOnce && hasRun)
				yield break;

			StartCutscene();
			// The processed text replaces the field, so a later run starts from the result of this
			// one, not the text as first written.
			cutsceneScript = Utilities.ProcessConditionals(cutsceneScript);

			if (!string.IsNullOrEmpty(cutsceneScript))
			{
				GameEventParser parser = new GameEventParser();

				parser.callerAction = callerAction;
				parser.callerEvent = this;
				parser.callerBaseObject = callerBaseObject;

				var splittedText = Utilities.splitString(cutsceneScript);

				for (int i = 0; i < splittedText.Length; i++)
				{
					if (Break)
						continue;
					yield return CutsceneController.ii.StartCoroutine(parser.IParseGameEvent(splittedText[i]));
				}

				// After the last piece, the actor the parser ended on gets its emotion reset to
				// normal. Player.ii is used when no actor was set, and the reset is awaited before
				// finishing.
				if (parser.currentActor == null)
					parser.currentActor = Player.ii;

				yield return CutsceneController.ii.StartCoroutine(parser.currentActor.SetEmotion(ActorEmotions.normal));
                yield return new WaitForSeconds(0.001f);
			}

			hasRun = true;
			StopCutscene();
			isDone = true;
		}
		public bool HasRunOnce()
		{
			return runOnce && hasRun;
		}
		public static void StartCutscene()
		{
        }
		public static void StopCutscene()
		{
        }
	    public override void Execute()
	    {
	    }
	}

	[Serializable]
	public class ExecuteAction : GameEvent
	{
		[Comment("The action to execute")]
		public string action;
		public TextAsset textAsset;

		public override IEnumerator IExecute()
		{
			var parent = callerAction.gameObject;
			// A new child object named after the caller is created on every run, so GetComponent
			// below never finds a Dialogue and one is added. For other action names only this
			// child is created. It is destroyed when the run ends.
			GameObject dialogGo = new GameObject(parent.name + " Dialog");
			dialogGo.transform.parent = parent.transform;

			// The comparison ignores case, so "startDialogue" matches too. Any other value only
			// creates and destroys the child object.
			if (action.ToUpper() == "STARTDIALOGUE")
			{
				var dialog = dialogGo.GetComponent<Dialogue>();
				if (!dialog)
					dialog = dialogGo.gameObject.AddComponent<Dialogue>();

				if (textAsset)
					dialog.DialogueText = textAsset;

				// The dialogue runs only when a text asset was given. Without one, the empty
				// Dialogue is destroyed along with the child.
				if (dialog && textAsset)
					yield return CutsceneController.ii.StartCoroutine(dialog.IExecute());
			}

			// Runs after the dialogue coroutine has finished, so the Dialogue added to the child
			// is removed with it.
			UnityEngine.Object.Destroy(dialogGo);
			isDone = true;
			yield return new WaitForSeconds(0.001f);
		}

	    public override void Execute()
	    {
	    }
	}

	public class CloseUP : GameEvent
	{
		public GameObject closeUpObject;
		public Vector2 closeUpObjectOffset;
		public bool animate;
		public bool showInventory;

		public override IEnumerator IExecute()
		{
			// Passes its four fields straight to ExamineCloseUP.ii and waits for that close-up to
			// finish before marking itself done.
			yield return CutsceneController.ii.StartCoroutine(ExamineCloseUP.ii.IExecute(closeUpObject, closeUpObjectOffset, animate, showInventory));
			isDone = true;
			yield return new WaitForSeconds(0.01f);
		}

	    public override void Execute()
	    {
	    }
	}

	[Serializable]
	public class ReceivePM : GameEvent
	{
		public string ID;
		public string mode;

		public override IEnumerator IExecute()
		{
			// The upper-cased value is written back into the field, so it stays upper case after
			// the run.
			mode = mode.ToUpper();
			PrivateMessagesController.ii.ReceivePM(ID, mode);

			// Polls every 0.05 s until the message GUI returns to State.None, so the run waits for
			// the player to close the message.
			while(PrivateMessagesGUI.ii.state != PrivateMessagesGUI.State.None)
				yield return new WaitForSeconds(0.05f);

			// Events attached to this message ID, if any, run as script text with this event as
			// the caller.
			string events = PrivateMessagesController.ii.GetPMEvent(ID);

			if(events != null)
			{
				GameEventParser parser = new GameEventParser();
				parser.callerEvent = this;
				parser.callerAction = callerAction;
				yield return CutsceneController.ii.StartCoroutine(parser.IParseGameEvent(events));
			}
			isDone = true;
			yield return new WaitForSeconds(0.01f);
		}

	    public override void Execute()
	    {
	    }
	}

	[System.Serializable]
	public class SetState : GameEvent
	{
		[Comment("The object To change state")]
		public BaseObject baseObject;
		public ObjectStates state;

		public override IEnumerator IExecute()
		{
			// isDone is set whether or not an object was given.
			if (baseObject)
				baseObject.SwitchState(state);
			isDone = true;
			yield return new WaitForSeconds(0.01f);
		}

	    public override void Execute()
	    {
	    }
	}

	[Serializable]
	public class ActorSay : GameEvent
	{
		public Actor actor;
		[Paragraph]public string message;

		public override IEnumerator IExecute()
		{
			// The fallback is stored in the field, so later runs of this event keep using
			// Player.ii.
			if (!actor)
				actor = Player.ii;
			
			// Waits for the whole line to be said before marking the event done.
			yield return CutsceneController.ii.StartCoroutine(actor.ISay(message));
			isDone = true;
		}
	}

	[Serializable]
	public class ActorVisibility : GameEvent
	{
		[Comment("Vhange actor's various visibility settings. If no actor specified, uses the player")]
		public Actor actor;
		
		public bool hideBody;
		public bool hideHead;
		[fSlider(1, 10)]public float zoom;

		public bool flip;

		public override IEnumerator IExecute()
		{
			// As in ActorSay, the fallback Player.ii is written into the field.
			if (!actor)
				actor = Player.ii;

			// The x scale can be negative when the actor faces the other way, which is why the
			// division below uses its absolute value.
			var originalZoom = actor.transform.localScale.x;

			SpriteRenderer actorBody = null;
			SpriteRenderer actorHead = null;

			if (actor.bodySpriteRenderer != null)
			{
				actorBody = actor.bodySpriteRenderer;
			}
			if (actor.headSpriteRenderer != null)
			{
				actorHead = actor.headSpriteRenderer;
			}
			// Each renderer that exists is shown or hidden to match its flag. A missing renderer
			// is left alone.
			if(hideHead && actorHead)
			{
				actorHead.enabled = false;
			}
			else if(!hideHead && actorHead)
			{
				actorHead.enabled = true;
			}

			if(hideBody && actorBody)
			{
				actorBody.enabled = false;
			}
			else if(!hideBody && actorBody)
			{
				actorBody.enabled = true;
			}

			// zoom sets the size of the scale, and the sign of x, which tells where the actor
			// faces, is kept. A scale of 1 with zoom 2 becomes 2, and running again leaves it at 2.
			if(zoom != originalZoom)
			{
				actor.gameObject.transform.localScale = actor.gameObject.transform.localScale*(zoom/Mathf.Abs(originalZoom));
			}

			isDone = true;
			yield return new WaitForSeconds(0.01f);
		}

	    public override void Execute()
	    {
	    }
	}

	[Serializable]
	public class Animate : GameEvent
	{
		[Comment("The animator to be animated")]
		public Animator animator;

		[Comment("The Trigger that will be triggered on the specified animator.")]
		public string trigger;

		[Comment("Should we wait until the animation is done to continue?")]
		public bool waitEnd;

		[VisibleWhen("waitEnd")]
		[Comment("The animation state we need to hit for the animation to be considered ended")]
		public string endingState;

		public override IEnumerator IExecute()
		{
			// Without an animator the event ends here and isDone stays false.
			if (animator == null)
			{
                Debug.LogWarning("No animator set for ANIMATE Event. Aborting!");
				yield break;
			}

			animator.SetTrigger(trigger);
			// Gives the animator a tenth of a second to act on the trigger before its state is
			// read.
			yield return new WaitForSeconds(0.1f);

			// The wait is skipped when endingState is empty or a single space. Otherwise layer 0
			// is checked every 0.1 s against the hash of endingState, so it has to name the
			// state's short name.
			if (waitEnd && endingState != string.Empty && endingState != " ")
				while (animator.GetCurrentAnimatorStateInfo(0).shortNameHash != Animator.StringToHash(endingState)) yield return new WaitForSeconds(0.1f);

			yield return new WaitForSeconds(0.1f);
			// Triggers stay set until a transition uses them. Clearing it here keeps an unused
			// trigger from firing a later transition.
			animator.ResetTrigger(trigger);
			isDone = true;
		}
	}

	[Serializable]
	public class CloseOn_w : GameEvent
	{
		public enum ZoomType
		{
			ZoomInOut,
			ZoomIn,
			ZoomOut,

		}
		public BaseObject Object;
		public ZoomType zoomType;

		[Comment("amoout to wait after zooming in")]
		public float waitTime;
		[Comment("If > 0, it will zoom progresivly while waiting for the wait time. a low value is recommended")]
		public float cinematicZoom;

		public override IEnumerator IExecute()
		{
			// Cleared at the start so a caller polling isDone waits for this run.
			isDone = false;
			Camera c = CutsceneCamera.ii.GetComponent<Camera>();
			GameObject go = Object.gameObject;

			// The main camera's size is recorded here and given back to the cutscene camera on
			// zoom out.
			float _originalOrtoSize = Camera.main.orthographicSize;

			if (zoomType == ZoomType.ZoomIn || zoomType == ZoomType.ZoomInOut)
			{
				c.transform.localPosition = go.transform.position;

				float _osize = 0;

				// The camera size is half the object's height, taken from its sprite, its own
				// Collider2D or a child Collider2D, in that order. If none of these exists, the
				// size stays 0.
				if (go.GetComponent<SpriteRenderer>() != null)
				{
					_osize = go.GetComponent<SpriteRenderer>().bounds.size.y / 2;
				}
				else if (go.GetComponent<Collider2D>() != null)
				{
					_osize = go.GetComponent<Collider2D>().bounds.size.y / 2;
				}
				else if (go.GetComponentInChildren<Collider2D>() != null)
				{
					_osize = go.GetComponentInChildren<Collider2D>().bounds.size.y / 2;
				}
				c.orthographicSize = _osize;

				// The room is switched after the camera has been placed and sized, with
				// alignMainCamera false.
				if(Object.GetRoom() != null && Object.GetRoom() != RoomManager.ii.ActiveRoom)
				{
					SetActiveRoom r = new SetActiveRoom();
					r.room = Object.GetRoom();
					r.alignMainCamera = false;
					yield return CutsceneController.ii.StartCoroutine(r.IExecute());
				}

				// waitTime is counted down on a copy, so the next run waits again. Each step of
				// about 0.01 s shrinks the size by cinematicZoom / 100: a waitTime of 1 with a
				// cinematicZoom of 0.5 gives about 100 steps and 0.5 less in total.
				float wait = waitTime;
				while (wait > 0)
				{
					c.orthographicSize = c.orthographicSize - cinematicZoom / 100;
					wait = wait - 0.01f;
					yield return new WaitForSeconds(0.01f);
				}
			}

			// Zooming out puts the cutscene camera back on the main camera's position and restores
			// the size recorded at the start.
			if (zoomType == ZoomType.ZoomInOut || zoomType == ZoomType.ZoomOut)
			{
				c.transform.position = Camera.main.transform.position;
				c.orthographicSize = _originalOrtoSize;
			}
			isDone = true;
		}

		void FocusCameraOnGameObject(Camera c, GameObject go)
		{
		}
	}

	[Serializable]
	public class CloseOn : GameEvent
	{
		private Camera c;
		public BaseObject baseObject;

		public float margin;

		public override IEnumerator IExecute()
		{
			CutsceneCamera.ii.ZOOMING_TO = false;
			// Stored in the field for the rest of this run.
			c = CutsceneCamera.ii.cam;

			// The size starts at 1 if no source matches. A taller-than-wide sprite gives half its
			// height, and any other sprite gives a quarter of its width. A BoxCollider2D 16 wide
			// gives 16 * 9 / 16 / 2 = 4.5. Failing those, half a child collider's height is used.
			// The margin is added to the result.
			float _osize = 1f;
			if (baseObject.gameObject.GetComponent<SpriteRenderer>() != null)
			{
				if (baseObject.gameObject.GetComponent<SpriteRenderer>().bounds.size.y >
					baseObject.gameObject.GetComponent<SpriteRenderer>().bounds.size.x)
				{
					_osize = baseObject.gameObject.GetComponent<SpriteRenderer>().bounds.size.y / 2;
				}
				else
				{
				    _osize = baseObject.gameObject.GetComponent<SpriteRenderer>().bounds.size.x/4;
                }
			}
			else if (baseObject.gameObject.GetComponent<BoxCollider2D>())
			{
				var w = baseObject.gameObject.GetComponent<BoxCollider2D>().bounds.size.x;
				_osize = w * 9 / 16 / 2; //normally would be height, but we don't want it zoomed too much
			}
			else if (baseObject.gameObject.GetComponentInChildren<Collider2D>() != null)
			{
				_osize = baseObject.gameObject.GetComponentInChildren<Collider2D>().bounds.size.y / 2;
			}

			// Waits a tenth of a second and the end of a frame before checking the room and moving
			// the camera.
			yield return new WaitForSeconds(0.1f);
			yield return new WaitForEndOfFrame();

			// When the object is in another room, RoomManager switches rooms and receives the
			// target position and size. Otherwise the camera is set directly.
			if (baseObject.GetRoom() != null && baseObject.GetRoom() != RoomManager.ii.ActiveRoom)
			{
				yield return RoomManager.ii.ISetActiveRoom(baseObject.GetRoom(), baseObject.transform.position, _osize + margin);
			}
			else
			{
				c.orthographicSize = _osize + margin;
				c.transform.position = baseObject.transform.position;
			}

			isDone = true;
			yield return new WaitForSeconds(0.001f);
		}
	}

	[Serializable]
	public class PanCloseOn : GameEvent
	{
		public float speed;
		public float margin;
		public BaseObject baseObject;

		public PanCloseOn()
		{
		}

		public PanCloseOn(float _speed, float _margin, BaseObject _baseObj)
		{
			speed = _speed;
			margin = _margin;
			baseObject = _baseObj;
		}

		/// <summary>
		/// Each step moves from the camera's current position, not a fixed start, toward the target
		/// by the growing timer, so the pan slows as it closes in. The loop ends once the timer
		/// passes 1. A higher speed fills the timer faster.
		/// </summary>
		public override IEnumerator IExecute()
		{
			CutsceneCamera.ii.ZOOMING_TO = false;
			float timer = 0;

			float _osize = 0;

			// Only the z of the starting position is used, to keep the camera's depth while x and
			// y move.
			Vector3 DefaultPosition = CutsceneCamera.ii.cam.transform.position;

			while (timer <= 1)
			{
				timer += Time.deltaTime * speed;

				Vector3 newPos = Vector2.Lerp(CutsceneCamera.ii.cam.transform.position, baseObject.transform.position, timer);
				newPos.z = DefaultPosition.z;

				// The size is recomputed every step with the same rules as CloseOn, except that
				// any Collider2D counts and the default is 0.
				if (baseObject.gameObject.GetComponent<SpriteRenderer>() != null)
				{
					if (baseObject.gameObject.GetComponent<SpriteRenderer>().bounds.size.y > baseObject.gameObject.GetComponent<SpriteRenderer>().bounds.size.x)
					{
						_osize = (baseObject.gameObject.GetComponent<SpriteRenderer>().bounds.size.y) / 2;
					}
					else
					{
					    _osize = baseObject.gameObject.GetComponent<SpriteRenderer>().bounds.size.x/4;
					}
				}
				else if (baseObject.gameObject.GetComponent<Collider2D>() != null)
				{
					var w = baseObject.gameObject.GetComponent<Collider2D>().bounds.size.x;
					_osize = w * 9 / 16 / 2; //normally would be height, but we don't want it zoomed too much
				}
				else if (baseObject.gameObject.GetComponentInChildren<Collider2D>() != null)
				{
					_osize = baseObject.gameObject.GetComponentInChildren<Collider2D>().bounds.size.y / 2;
				}

				float targetOrtSize = _osize + margin;

				float newOrt = Mathf.Lerp(CutsceneCamera.ii.cam.orthographicSize, targetOrtSize, timer);
				CutsceneCamera.ii.cam.orthographicSize = newOrt;

				CutsceneCamera.ii.cam.gameObject.transform.position = newPos;

				yield return new WaitForSeconds(0.01f);
				yield return new WaitForEndOfFrame();
			}
			isDone = true;
		}
	}

	[Serializable]
	public class ZoomTo : GameEvent
	{
		public float speed;
		public BaseObject baseObject;

		public ZoomTo()
		{
		}

		public ZoomTo(BaseObject _baseObj, float _speed)
		{
			speed = _speed;
			baseObject = _baseObj;
		}

		public override IEnumerator IExecute()
		{
			// With a speed of 50000, the timer gains about 1 per second.
			float step = speed/50000;
			float timer = 0;
			float _osize = 0;
			Vector3 DefaultPosition = CutsceneCamera.ii.cam.transform.position;

			CutsceneCamera.ii.ZOOMING_TO = true;

			while (timer <= 1)
			{
				// Another camera event clearing the flag ends this zoom early, and isDone is still
				// set.
				if(!CutsceneCamera.ii.ZOOMING_TO)
					break;
				
				timer += Time.deltaTime*step;

				Vector3 newPos = Vector2.Lerp(CutsceneCamera.ii.cam.transform.position, baseObject.transform.position, timer);
				newPos.z = DefaultPosition.z;

				// Only colliders set the size here. A collider 8 wide gives 8 * 9 / 16 / 2 = 2.25.
				// Without any collider the size lerps toward 0.
				if (baseObject.gameObject.GetComponent<Collider2D>() != null)
				{
					var w = baseObject.gameObject.GetComponent<Collider2D>().bounds.size.x;
					_osize = w * 9 / 16 / 2; //normally would be height, but we don't want it zoomed too much
				}
				else if (baseObject.gameObject.GetComponentInChildren<Collider2D>() != null)
				{
					_osize = baseObject.gameObject.GetComponentInChildren<Collider2D>().bounds.size.y / 2;
				}

				float targetOrtSize = _osize;

				float newOrt = Mathf.Lerp(CutsceneCamera.ii.cam.orthographicSize, targetOrtSize, timer);
				// Rounded to three decimals, for example 2.34567 becomes 2.346.
				CutsceneCamera.ii.cam.orthographicSize = (float)Math.Round(newOrt, 3);

				CutsceneCamera.ii.cam.gameObject.transform.position = newPos;

				yield return new WaitForSeconds(0.001f);
				yield return new WaitForEndOfFrame();
			}

			isDone = true;
		}
	}

	[Serializable]
	public class CameraMove : GameEvent
	{
		[Comment("Use this to specify coordinates instead of using interactive object transforms.")]
		public bool specifyCordinates;

		[Show]
		[Comment("The Initial position, If null, use current camera position")]
		[VisibleWhen("!specifyCordinates")]
		public InteractiveObject from;

		[Comment("The destination position")]
		[VisibleWhen("!specifyCordinates")]
		[Show]
		public InteractiveObject to;

		[Comment("The Initial position, If null, use current camera position")]
		[VisibleWhen("specifyCordinates")]
		[Show]
		[BetterV2]
		public Vector2 FromV2;

		[Comment("The destination position")]
		[VisibleWhen("specifyCordinates")]
		[Show]
		[BetterV2]
		public Vector2 ToV2;

		[Comment("The camera movement speed")]
		[fSlider(0, 10)]
		public float Speed;

		[Comment("The ammout of time (in seconds) to wait before going back to the initial position.")]
		[fSlider(0, 10)]
		public float WaitBeforeEnd;

		[Comment("if true, the animation will go back to its original state.")]
		[Show]
		public bool PingPong;

		[Comment("The ammout of time (in seconds) to wait before going back to the initial position.")]
		[fSlider(0, 10)]
		[VisibleWhen("PingPong")]
		public float WaitBeforePingPong;

	    public override void Execute()
	    {
	    }

	    public override IEnumerator IExecute()
		{

			Vector2 From;
			Vector2 To;

			Transform MainCamTransform = Camera.main.transform;

			// With specifyCordinates, FromV2 and ToV2 are used. Else, with no from object, the move
			// starts at the main camera's position; to has to be set.
			if (specifyCordinates) From = FromV2;
			else if (from == null) From = MainCamTransform.position;
			else From = from.SweetSpot;

			To = specifyCordinates ? ToV2 : to.SweetSpot;
			// Only the z of the cutscene camera's position is kept, so the move changes x and y
			// alone.
			Vector3 DefaultPosition = CutsceneCamera.ii.cam.transform.position;

			Vector2 startPosition = Vector2.zero;
			Vector2 finalPosition = Vector2.zero;

			startPosition = From;
			finalPosition = To;

            float timer = 0;

		    // The timer reaches 1 after about 1 / Speed seconds, so a Speed of 2 takes about half
		    // a second. A Speed of 0 moves at once.
		    while (timer <= 1)
		    {
		        timer += Speed > 0 ? Time.deltaTime * Speed : 1;

		        Vector3 newPos = Vector2.Lerp(startPosition, finalPosition, timer);
		        newPos.z = DefaultPosition.z;
		        // Moves the CutsceneCamera object itself, not its cam field's transform.
		        CutsceneCamera.ii.gameObject.transform.position = newPos;
                yield return new WaitForEndOfFrame();
			}


		    // The return trip retraces the same path at the same Speed after waiting
		    // WaitBeforePingPong seconds.
		    if (PingPong)
		    {
		        yield return new WaitForSeconds(WaitBeforePingPong);

		        timer = 0;

		        while (timer <= 1)
		        {
		            timer += Speed > 0 ? Time.deltaTime*Speed : 1;
		            Vector3 newPos = Vector2.Lerp(finalPosition, startPosition, timer);
		            newPos.z = DefaultPosition.z;
		            CutsceneCamera.ii.gameObject.transform.position = newPos;
		            yield return new WaitForEndOfFrame();
		        }
		    }

		    // isDone is set before the WaitBeforeEnd wait. A caller polling isDone may continue
		    // early, while one yielding on this coroutine waits the full time.
		    isDone = true;
			yield return new WaitForSeconds(WaitBeforeEnd);
		}
	}

	[Serializable]
	public class CutTo : GameEvent
	{
		public Room room;

		public override IEnumerator IExecute()
		{
			// Delegates the cut to a new SetActiveRoom for the chosen room and waits for it to
			// finish.
			SetActiveRoom setRoom = new SetActiveRoom();
			setRoom.room = room;

			yield return CutsceneController.ii.StartCoroutine(setRoom.IExecute());
			isDone = true;
		}
	}

	[Serializable]
	public class CutToFading : GameEvent
	{
		public Room room;

		public override IEnumerator IExecute()
		{
			// Same as CutTo, but through SetActiveRoomFading.
			SetActiveRoomFading setRoom = new SetActiveRoomFading();
			setRoom.room = room;

			yield return CutsceneController.ii.StartCoroutine(setRoom.IExecute());
			isDone = true;
		}
	}

	[Serializable]
	public class DefaultCamera : GameEvent
	{
		public override IEnumerator IExecute()
		{
			// Waits a tenth of a second and the end of a frame before realigning the cutscene
			// camera with the main camera.
			yield return new WaitForSeconds(0.1f);
			yield return new WaitForEndOfFrame();

			CutsceneCamera.ii.AlignWithMainCamera();

			Debug.Log("Resetting Cutscene camera to default");
			isDone = true;
		}
	}

	[Serializable]
	public class Empty : GameEvent
	{
		public override IEnumerator IExecute()
		{
			// Only a 0.1 s pause, after which the event is done.
			yield return new WaitForSeconds(0.1f);
			isDone = true;
		}
	}
}
