using UnityEngine;
using Vexe.Runtime.Types;
using VELRALIX;

namespace VELRALIX
{
    /// <summary>
    /// This script is used to make events trigers on objects outside of the object hierarchy. Useful for 3D top down games or games with optional room.
    /// </summary>
    public class ObjectEvent : BaseBehaviour
    {
        public System.Collections.Generic.List<GameEvent> gameEvents;


        public InteractiveObject interactiveObject;
        /// <summary>
        /// Executes the events whose trigger matches the action performed on the tracked Interactive Object.
        /// </summary>
        /// <param name="e"></param>
        void ExecuteEvent(OnInteractiveObjectAction e)
        {
            // Runs every non-null event whose trigger matches the action, in list order. Actions
            // performed on other objects are ignored.
            if (e.Object != interactiveObject)
            {
                return;
            }
            foreach (GameEvent _event in gameEvents)
            {
                if(_event == null)
                {
                    continue;
                }
                if(e.Action == _event.triggerAction)
                {
                    StartCoroutine(_event.IExecute());
                }
            }
        }
        /// <summary>
        /// If the Script is applied, assign the componnent and also instruct our interactiveObject module to generate global events
        /// </summary>
        void Reset()
        {
            // Runs in the editor when the component is added or reset. Needs an InteractiveObject
            // on the same GameObject.
            interactiveObject = GetComponent<InteractiveObject>();
            interactiveObject.GenerateEvents = true;
        }

        void OnEnable()
        {
            // Subscribes only while enabled. OnDisable removes the handler and turns
            // GenerateEvents off again.
            Message<OnInteractiveObjectAction>.Add(ExecuteEvent);
            interactiveObject.GenerateEvents = true;
        }

        void OnDisable()
        {
            Message<OnInteractiveObjectAction>.Remove(ExecuteEvent);
            interactiveObject.GenerateEvents = false;
        }
    }
}
