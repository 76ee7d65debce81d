/*
 * Game event that runs the Lockable component's Unlock coroutine on a BaseObject and waits for it.
 * If there is no object, or the object has no Lockable, it logs a warning and returns early.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
namespace VELRALIX{

	[Serializable]
	public class Unlock : GameEvent
	{
		public BaseObject baseObject;
		
		public Unlock()
		{

		}

		public override IEnumerator IExecute()
		{
			if(baseObject == null)
			{
				Debug.LogWarning("No obj defined. Aborting");
				yield break;
			}

			if(baseObject.GetComponent<Lockable>() == null)
			{
				Debug.LogWarning("Object <<"+ baseObject+">> is not Lockable!");
				yield break;
			}
			
			yield return CutsceneController.ii.StartCoroutine(baseObject.GetComponent<Lockable>().Unlock());
		
			isDone = true;
		}
	}
}
