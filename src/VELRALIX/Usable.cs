/*
 * Sets up the Use action for an object: Awake gives it the Use action ID, and running the action
 * records the object's BaseObject as caller, logs a message and waits briefly.
 */
using UnityEngine;
using System.Collections;
using Vexe.Runtime.Types;
using System.Collections.Generic;
using UnityEngine.Events;
using Boomlagoon.JSON;
using Facebook.Unity;
using VELRALIX;
namespace VELRALIX
{
    [DefineCategory("Animation")]
    [DefineCategory("Assignation")]
    public class Usable : Actions
    {




        void Awake()
        {
            
            ActionID = ActorActions.Use;
        }

        public override IEnumerator ExecuteAction()
        {
            callerBaseObject = GetComponent<BaseObject>();

            print("Use action");
            
            yield return new WaitForSeconds(0.001f);
        }
    }
}
