/*
 * Makes an object open and close in response to its action, and holds the state that Lockable
 * changes when locking or unlocking. ExecuteAction first swaps Closed and Open through
 * InvertStates, then runs the event list matching the resulting state. A locked, lockable object
 * keeps its state and runs OnLockedEvents instead. Every event list runs its scripts in order,
 * skipping null and disabled entries and passing this action and callerBaseObject to each.
 * SyncAnimator can bring the Animator in line with the stored state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vexe.Runtime.Types;
using VELRALIX;

namespace VELRALIX
{
    [DefineCategory("Status",new string[]{"Events"})]
    [Serializable]
	public class Openable : Actions 
	{
        #region Variables
        [Button("InvertStates", "Change")]
        public OpenableStates OpenableState;

        [Comment("If true, each time a state change, the animator of this object will be given a trigger Open or Close", true)]
        public bool AutomaticOpenCloseTrigger;
        #endregion

        #region Events
        /// <summary>
        /// Actions that will execute when trying to open the locked container
        /// </summary>
        [Comment("Events to execute if trying to open a locked object", true)]
        [Category("Events")]
        [Display(Seq.ten)]
        [Serialize]
        [Show]
        public List<Script> OnLockedEvents;

        [Serialize]
        [Category("Events")]
        [Comment("Events to execute if Open the object", true)]
        [Show]
        [Display(Seq.ten)]
        public List<Script> OnOpenEvents;
        /// <summary>
        /// Actions that will execute when Closing the container
        /// </summary>

        [Category("Events")]
        [Comment("Events to execute if closing the object",true)]
        [Display(Seq.ten)]
        [Serialize]
        [Show]
        public List<Script> OnCloseEvents;

        // Run by Lockable.Unlock before the state leaves Locked; VisibleWhen names the isLockable
        // property, so that name must stay in step.
        [Category("Events")]
        [Comment("Events to execute after unlocking the object", true)]
        [VisibleWhen("isLockable")]
        [Serialize]
        [Show]
        [Display(Seq.ten)]
        public List<Script> beforeUnlockingEvents;

        // Run by Lockable.Unlock after the state becomes Closed and the modules are rescanned.
        [Category("Events")]
        [Comment("Events to execute after unlocking the object", true)]
        [VisibleWhen("isLockable")]
        [Serialize]
        [Show]
        [Display(Seq.ten)]
        public List<Script> afterUnlockingEvents;
        #endregion

        // Uses the Open action ID, the same one Lockable sets.
        void Awake()
        {
            ActionID = ActorActions.Open;
        }
        
        // Use this for initialization
        public void Start () 
        {
            LoadState();
		}

        /// <summary>
        /// Sets the interactive Object animator state
        /// </summary>
        public void LoadState()
        {
            string state = string.Empty;
            if (OpenableState == OpenableStates.Open)
            {
                state = "Open";
            }
            else if (OpenableState == OpenableStates.Closed)
            {
                state = "Close";
            }
            else if (OpenableState == OpenableStates.Locked)
            {
                state = "Locked";
            }
        }
        /// <summary>
        /// Syncronizes the animator state with the actual state
        /// </summary>
        public IEnumerator SyncAnimator()
        {
            // Needs an Animator on this GameObject. The trigger names are Open, Close and Lock,
            // while the state compared is the enum member's own name, so the layer 0 states must
            // be called Open, Closed and Locked.
            Animator animator = GetComponent<Animator>();
            string state = string.Empty;
            if (OpenableState == OpenableStates.Open)
            {
                state = "Open";
            }
            else if (OpenableState == OpenableStates.Closed)
            {
                state = "Close";
            }
            else if (OpenableState == OpenableStates.Locked)
            {
                state = "Lock";
            }
            // Fires the trigger only when layer 0 isn't already in the matching state, then polls
            // until it is; if that state is never reached, the coroutine keeps waiting.
            if (animator.GetCurrentAnimatorStateInfo(0).shortNameHash != Animator.StringToHash(OpenableState.ToString()))
            {
                animator.SetTrigger(state);
            }
            while (animator.GetCurrentAnimatorStateInfo(0).shortNameHash != Animator.StringToHash(OpenableState.ToString()))
            {
                yield return new WaitForSeconds(.001f);
            }
        }


        /// <summary>
        /// Execute an openable action
        /// </summary>
        public override IEnumerator ExecuteAction()
		{
            // Fetched here so every event list run below passes the current BaseObject.
            callerBaseObject = GetComponent<BaseObject>();
            // The state is swapped first, so the checks below see the new state. Example: Closed
            // becomes Open and OnOpenEvents runs; a locked, lockable object stays Locked and runs
            // OnLockedEvents.
            InvertStates();
            // Each list runs only if it exists and has entries; at most one of the open, close and
            // locked lists runs, since the state holds a single value.
            if (OnOpenEvents !=null && OpenableState == OpenableStates.Open && OnOpenEvents.Count>0)
            {
                yield return StartCoroutine(ExecuteOnOpenActions());
            }
            if (OnCloseEvents != null && OpenableState == OpenableStates.Closed && OnCloseEvents.Count > 0)
            {
                yield return StartCoroutine(ExecuteOnCloseActions());
            }
            if (AutomaticOpenCloseTrigger && OpenableState != OpenableStates.Locked)
            {
                Animator animator = GetComponent<Animator>();
            }
            if (OnLockedEvents != null && OpenableState == OpenableStates.Locked && OnLockedEvents.Count > 0)
            {
                yield return StartCoroutine(ExecuteOnLockedActions());
            }
            yield return new WaitForSeconds(0.001f);
		}

        // Scripts run one at a time, each finishing before the next starts, and a short wait
        // follows the last one.
        public IEnumerator ExecuteOnLockedActions()
        {
            foreach (Script _event in OnLockedEvents)
            {
                if (_event == null)
                {
                    continue;
                }
                if (_event.Disable)
                {
                    continue;
                }
                _event.callerAction = this;
                _event.callerBaseObject = callerBaseObject;
                yield return StartCoroutine(_event.IExecute());
            }

            yield return new WaitForSeconds(0.001f);
        }

        public IEnumerator ExecuteOnOpenActions()
        {
            foreach (Script _event in OnOpenEvents)
            {
                if (_event == null)
                {
                    continue;
                }
                if (_event.Disable)
                {
                    continue;
                }
                _event.callerBaseObject = callerBaseObject;
                _event.callerAction = this;
                yield return StartCoroutine(_event.IExecute());
            }

            yield return new WaitForSeconds(0.001f);
        }

        public IEnumerator ExecuteOnCloseActions()
        {
            foreach (Script _event in OnCloseEvents)
            {
                if(_event == null)
                {
                    continue;
                }
                if(_event.Disable)
                {
                    continue;
                }
                _event.callerBaseObject = callerBaseObject;
                _event.callerAction = this;
                yield return StartCoroutine(_event.IExecute());
            }

            yield return new WaitForSeconds(0.001f);
        }

        // Called by Lockable.Unlock while the state is still Locked.
        public IEnumerator ExecuteBeforeUnlockingActions()
        {
            foreach (Script _event in beforeUnlockingEvents)
            {
                if (_event == null)
                {
                    continue;
                }
                if (_event.Disable)
                {
                    continue;
                }
                _event.callerBaseObject = callerBaseObject;
                _event.callerAction = this;
                yield return StartCoroutine(_event.IExecute());
            }

            yield return new WaitForSeconds(0.001f);
        }

        // Called by Lockable.Unlock after the state is Closed and the modules are rescanned; logs
        // once per script run.
        public IEnumerator ExecuteAfterUnlockingActions()
        {
            foreach (Script _event in afterUnlockingEvents)
            {
                if (_event == null)
                {
                    continue;
                }
                if (_event.Disable)
                {
                    continue;
                }
                _event.callerBaseObject = callerBaseObject;
                _event.callerAction = this;
                yield return StartCoroutine(_event.IExecute());
                Debug.Log("Unlocking door");
            }

            yield return new WaitForSeconds(0.001f);
        }

        public void InvertStates()
        {
            Debug.Log("InvertingState");
            // A locked, lockable object keeps its state, and the method returns before rescanning
            // modules.
            if(IsLocked)
            {
                Debug.Log("Its Locked, cant Open");
                return;
            }
            // Only Closed and Open swap; a Locked state on a non-lockable object matches neither
            // and stays Locked, though the modules are still rescanned.
            if (OpenableState == OpenableStates.Closed)
            {
                OpenableState = OpenableStates.Open;
                // Mirrors the new state into the interactive object's Open value as the text True
                // or False.
                interactiveObject.Set("Open", "True");
            }
            else if (OpenableState == OpenableStates.Open)
            {
                OpenableState = OpenableStates.Closed;
                interactiveObject.Set("Open", "False");
            }
            // Rescans modules after the change, as Lockable does after its own state changes.
            interactiveObject.FindModules();
        }

        // True only when the interactive object is marked lockable and the state is Locked.
        public bool IsLocked
        {
            get
            {
                if(isLockable && OpenableState == OpenableStates.Locked)
                {
                    return true;
                }
                return false;
            }
        }
        // Reads the interactive object's lockable flag; the VisibleWhen attributes on the
        // unlocking lists name this property.
        public bool isLockable
        {
            get
            {
                if (interactiveObject.lockable)
                {
                    return true;
                }
                return false;
            }
        }
	}
}
