/*
 * Toggles a switch between On and Off each time its action runs, running the event list for that
 * transition before storing the new state. Jammed and Broken switches run no events and keep their
 * state, but still end with the same 0.1 second wait. Each event list runs its scripts one after
 * another, skipping null and disabled entries and passing this switch as the caller action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
using VELRALIX;

namespace VELRALIX
{
    public class OnOffSwitch: Usable
    {
        #region Variables
        /// <summary>
        /// Decides in ExecuteAction which event list runs next; only On and Off change it.
        /// </summary>
        public SwitchStates switchState;
        #endregion

        #region Events
        [Serialize]
        [Show]
        [Comment("Events  to execute when turning on the switch.", true)]
        [Display(Seq.eleven)]
        public List<GameEvent> turningOnEvents;

        [Show]
        [Serialize]
        [Display(Seq.eleven)]
        [Comment("Events to execute when turning off the switch.", true)]
        public List<GameEvent> turningOffEvents;
        #endregion


        #region Actions
        public override IEnumerator ExecuteAction()
        {
            // The state changes only after the transition's events have all finished, so those
            // scripts still read the old state. Example: On runs turningOffEvents and then becomes
            // Off.
            switch (switchState)
            {
                //Turn Off//
                case SwitchStates.On:
                    yield return StartCoroutine(IExecuteAfterTurningOffEvents());
                    switchState = SwitchStates.Off;
                    break;

                //Turn On//
                case SwitchStates.Off:
                    yield return StartCoroutine(IExecuteAfterTurningOnEvents());
                    switchState = SwitchStates.On;
                    break;
                case SwitchStates.Jammed:
                    break;
                case SwitchStates.Broken:
                    break;
            }

            yield return new WaitForSeconds(.1f);
        }
        #endregion

        /// <summary>
        /// Turn On Events
        /// </summary>
        /// <returns></returns>
        public IEnumerator IExecuteAfterTurningOnEvents()
        {
            // A null or empty list is skipped; each script must finish before the next one starts.
            if (turningOnEvents != null && turningOnEvents.Count > 0)
            {
                foreach (GameEvent _event in turningOnEvents)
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
                    yield return StartCoroutine(_event.IExecute());
                }
            }
        }

        /// <summary>
        /// Turn Off Events
        /// </summary>
        /// <returns></returns>
        public IEnumerator IExecuteAfterTurningOffEvents()
        {
            // Same rules as the turning-on list, used when an On switch is turned off.
            if (turningOffEvents != null && turningOffEvents.Count > 0)
            {
                foreach (GameEvent _event in turningOffEvents)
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
                    yield return StartCoroutine(_event.IExecute());
                }
            }
        }
    }
}
