using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VELRALIX;
using Vexe.Runtime;
using Vexe.Runtime.Types;


namespace VELRALIX
{
    /// <summary>
    /// This script manages the behaviour of exits (doors, transition areas, and such)
    /// </summary>
    [RequireComponent(typeof(InteractiveObject))]
    public class Exit : Actions
    {

        /// <summary>
        /// The target exit (door) where you want to transport the actor to...
        /// </summary>
        [Comment("The door where this door leads to.", true)]
        public Exit targetExit;

        /// <summary>
        /// The room this exit belongs to.
        /// </summary>
        [Comment("The room this door belongs to."  ,true)]
        public Room room;

        /// <summary>
        /// The events to be executed once the actor walks through the door...
        /// </summary>
        [Comment("Events  to be executed On Entry",true)]
        [Display((Seq)11)]
        [Show]
        [Serialize]
        [Category("Events")]
        public List<Script> onEntryEvents;

        /// <summary>
        /// When enabled, gets the parent Room component (if any) and the attached InteractiveObject.
        /// </summary>
        public void OnEnable()
        {
            // The inspector value is overridden only when a parent Room exists.
            if (GetComponentInParent<Room>() != null)
            {
                room = GetComponentInParent<Room>();

            }
            interactiveObject = GetComponent<InteractiveObject>();
        }

        void Reset()
        {
            // Makes the actor walk to the door before the exit runs.
            MoveActorBeforeAction = true;
        }

        void Awake()
        {
            ActionID = ActorActions.Exit;
        }

        /// <summary>
        /// Executes the entry to the targetexit provided... 
        /// Raise a OnExit event plus the OnEntry 
        /// </summary>
        public override IEnumerator ExecuteAction()
        {
            callerBaseObject = GetComponent<BaseObject>();

            // Without a target, nothing is posted and the actor stays put.
            if (targetExit == null)
            {
                Debug.LogError("No target Exit Defined");
                yield break;
            }
            interactiveObject.PostEvent(ActorActions.Exit);
            // Entry runs on the target exit, so the target's room, position and events are used.
            yield return StartCoroutine(targetExit.OnEntry(Actor));
			HotSpotsGUI.ii.HotspotText = string.Empty;
        }


        /// <summary>
        /// Fades out the camera, activates the room of this exit, moves the actor to this exit and then runs the on-entry events.
        /// </summary>
        public IEnumerator OnEntry(Actor actor, float fadeSpeed = 5f)
        {
            
			// The fade happens before the room switch so the change is not visible. No fade-in is
			// done here.
			yield return StartCoroutine(CameraEffects.ii.IFadeOut(fadeSpeed));
            yield return CutsceneController.ii.StartCoroutine(RoomManager.ii.ISetActiveRoom(room, true));
			// The actor is placed at this exit with no offset.
			RoomManager.ii.MoveActorToActiveRoom(actor, this, Vector2.zero);
			Debug.Log("Entry");
            yield return new WaitForSeconds(.1f);
			if (onEntryEvents != null && onEntryEvents.Count > 0)
			{
				// ToArray iterates a snapshot, so events that modify the list do not break the
				// loop. Null entries are skipped.
				foreach (Script _event in onEntryEvents.ToArray()) {
					if (_event == null)
						continue;
					yield return StartCoroutine(_event.IExecute());
				}

			} 
        }


    }
}
