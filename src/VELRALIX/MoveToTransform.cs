/*
 * Game event that walks an actor, the player if none is set, to a Transform's position at the
 * actor's walk speed and waits for it to arrive.
 */
using System;
using UnityEngine;
using System.Collections;
using Vexe.Runtime.Types;
namespace VELRALIX{

	[Serializable]
	public class MoveToTransform : GameEvent
	{
		[Comment("Moves an actor to the objects sweetspot. If no actor specified, moves the player. \n" ,true)]
		public Actor actor;
		[Comment("The Transform where the actor should move." , true)]
		public Transform _transform;

		public MoveToTransform()
		{

		}

		public override IEnumerator IExecute()
		{
			//Validations
			if(actor == null)
			{
				actor = Player.ii;
			}

			if(_transform != null)
			{
				
				yield return CutsceneController.ii.StartCoroutine(actor.MoveTo(_transform.position, actor.WalkSpeed));

			}else{
				// Without a transform it only logs an error, yet it still marks itself done so a
				// waiting sequence continues.
				Debug.LogError("No transform defined in Action MoveTotranform. Abroting!");
			}

			

			isDone = true;
			yield return new WaitForSeconds(0.01f);
		}
	}
}
