/*
 * Game event that walks an actor toward a sweet spot through the calling action's IMoveToSweetSpot
 * coroutine and waits for it to finish.
 */
using System;
using UnityEngine;
using System.Collections;
using Vexe.Runtime.Types;
namespace VELRALIX{

	[Serializable]
	public class MoveToObject : GameEvent
	{
		[Comment("Moves an actor to the objects sweetspot. If no actor specified, moves the player. \n", true)]
		public Actor actor;
		[Comment("The object where the actor should move. If null, use the object that this module belongs to \n", true)]
		public BaseObject Object;
        public float xoffset;

		public MoveToObject()
		{

		}

		public override IEnumerator IExecute()
		{
			Debug.Log(callerAction);
			//Validations
			if(actor == null)
			{
				actor = Player.ii;
			}

			if(Object != null)
			{
                // When Object is set, the actor, that object and xoffset are passed to the move.
                // Otherwise the parameterless overload of callerAction is used, and the actor
                // resolved above is not passed.
                yield return CutsceneController.ii.StartCoroutine(callerAction.IMoveToSweetSpot(actor, Object, xoffset));
			}else{
				
				yield return CutsceneController.ii.StartCoroutine(callerAction.IMoveToSweetSpot());
			}

			

			isDone = true;
			yield return new WaitForSeconds(0.01f);
		}
	}
}
