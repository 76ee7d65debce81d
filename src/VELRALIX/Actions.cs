using UnityEngine;
using System.Collections;
using Vexe.Runtime.Types;

namespace VELRALIX
{
	/// <summary>
	/// Base of every action module (examine, use, open, take, exit, room events...). Execute runs
	/// the whole action: count, game state, optional walk, then ExecuteAction.
	/// </summary>
	public class Actions : BaseBehaviour
	{
		public ActorActions ActionID;
		public BaseObject callerBaseObject;
		/// <summary>
		/// Who performs the action; the player when none is given.
		/// </summary>
		public Actor Actor;
		[Comment("If true, the actor walks to the object's sweet spot before the action.", true)]
		public bool MoveActorBeforeAction;
		/// <summary>
		/// Counted up before each run, so a script's [1] matches the first run.
		/// </summary>
		public int ExecutionCount;

		private InteractiveObject _interactiveObject;
		/// <summary>
		/// The InteractiveObject on the same object unless one was assigned.
		/// </summary>
		public InteractiveObject interactiveObject
		{
			get
			{
				if(_interactiveObject == null)
				{
					_interactiveObject = GetComponent<InteractiveObject>();
				}
				return _interactiveObject;
			}
			set { _interactiveObject = value; }
		}

		/// <summary>
		/// The module's own behaviour; subclasses override it.
		/// </summary>
		public virtual IEnumerator ExecuteAction()
		{
			yield break;
		}

		/// <summary>
		/// Walks the actor to the object's sweet spot before the action.
		/// </summary>
		public virtual IEnumerator IMoveBeforeUse()
		{
			yield return StartCoroutine(IMoveToSweetSpot());
		}

		public IEnumerator IMoveToSweetSpot()
		{
			yield return StartCoroutine(IMoveToSweetSpot(Actor != null ? Actor : Player.ii, interactiveObject, 0f));
		}

		/// <summary>
		/// Walks the actor to obj's sweet spot shifted by xoffset, then faces obj.
		/// </summary>
		public IEnumerator IMoveToSweetSpot(Actor actor, BaseObject obj, float xoffset)
		{
			yield return StartCoroutine(actor.MoveTo(obj.SweetSpot + new Vector2(xoffset, 0f), actor.WalkSpeed));
			actor.LookAt(obj);
		}

		/// <summary>
		/// Starts the action without waiting for it.
		/// </summary>
		public void Execute(Actor actor = null)
		{
			Actor = actor != null ? actor : Player.ii;
			CutsceneController.ii.StartChildCoroutine(IExecute());
		}

		/// <summary>
		/// The whole run. Inside examine zoom or close-up the zoom mode is left for the action and
		/// entered again after it. An action started while another performs runs inside that one's
		/// cutscene, which the first action restores. An action that owns the cutscene ends it.
		/// </summary>
		public IEnumerator IExecute()
		{
			GameState gs = GameState.ii;
			ExecutionCount++;
			if(Actor == null)
			{
				Actor = Player.ii;
			}
			bool inZoom = gs.EXAMINE_ZOOM;
			bool inCloseUp = gs.CLOSE_UP;
			bool wasPerforming = gs.PERFORMING_ACTION;
			if(inZoom)
			{
				yield return gs.StartCoroutine(gs.IEnterInZoomAction());
			}
			else if(inCloseUp)
			{
				yield return gs.StartCoroutine(gs.IEnterInCloseUpAction());
			}
			else if(!wasPerforming)
			{
				gs.StartCutscene(this);
				gs.PERFORMING_ACTION = true;
			}

			if(MoveActorBeforeAction)
			{
				yield return StartCoroutine(IMoveBeforeUse());
			}
			yield return StartCoroutine(ExecuteAction());

			if(inZoom)
			{
				gs.PERFORMING_IN_ZOOM_ACTION = false;
				if(gs.EXAMINE_ZOOM)
				{
					yield return gs.StartCoroutine(gs.IEnterExamineZoomMode());
				}
			}
			else if(inCloseUp)
			{
				gs.PERFORMING_IN_CLOSE_UP_ACTION = false;
				if(gs.CLOSE_UP)
				{
					yield return gs.StartCoroutine(gs.IEnterCloseUpMode());
				}
			}
			else if(!wasPerforming)
			{
				gs.GAME_MODE = gs.preActionGameMode;
				gs.ClearCutsceneActiveAction();
				gs.PERFORMING_ACTION = wasPerforming;
			}

			if(gs.isCutsceneOwner(this))
			{
				gs.GAME_MODE = gs.preCutsceneGameMode;
				gs.ClearCutsceneOwner();
				CutsceneCamera.ii.Disable(this);
			}
		}
	}
}
