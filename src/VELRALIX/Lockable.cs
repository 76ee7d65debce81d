/*
 * Locks and unlocks the Openable on the same GameObject by setting its state to Locked or Closed
 * and then having the interactive object rescan its modules. Unlock runs Openable's
 * before-unlocking events, changes the state, rescans, and then runs the after-unlocking events.
 * Lock changes the state and rescans without running any events. ExecuteAction itself only logs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using VELRALIX;
using Vexe.Runtime.Types;

namespace VELRALIX
{
    [DefineCategory("Status", new string[]{"Events"})]
    [RequireComponent (typeof (Openable))]
    [Serializable]
    public class Lockable : Actions
    {
        Openable openableModule;
        public Item Unlocker;
        void Awake()
        {
            openableModule = GetComponent<Openable>();
            ActionID = ActorActions.Open;
        }

        public IEnumerator Unlock()
        {
            yield return StartCoroutine(openableModule.ExecuteBeforeUnlockingActions());
            // An unlocked object becomes Closed, not Open.
            openableModule.OpenableState = OpenableStates.Closed;
            interactiveObject.FindModules();
            yield return StartCoroutine(openableModule.ExecuteAfterUnlockingActions());
            yield return new WaitForSeconds(0.01f);
        }

        public IEnumerator Lock()
        {
            openableModule.OpenableState = OpenableStates.Locked;
            interactiveObject.FindModules();
            yield return new WaitForSeconds(0.01f);
        }

        public override IEnumerator ExecuteAction()
        {
            callerBaseObject = GetComponent<BaseObject>();
            Debug.Log("Unlocking");
            yield return new WaitForSeconds(0.1f);
        }
    }
}
