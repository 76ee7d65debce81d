/*
 * Game event that makes an actor, the player when none is set, use the given Exit by calling its
 * Execute. Completion is marked as soon as that call returns. A missing exit only logs a warning.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
namespace VELRALIX{

	[Serializable]
	public class UseExit : GameEvent
	{
		[Comment("Makes an actor use an exit. If no actor specified, moves the player", true)]
		public Actor actor;
		[Comment("The desired Exit the actor will use" , true)]
		public Exit targetExit;
		[fSlider(0.01f,10f)]
		public float fadeTime;
		public UseExit()
		{

		}

		public override IEnumerator IExecute()
		{

			if(actor == null)
			{
				actor = Player.ii;
			}
			
			
			if(targetExit != null)
			{
				targetExit.Execute(actor);
			}else
			{
				Debug.LogWarning("[MoveToRoom] Event error, make sure you specified a target exit");
			}
			isDone = true;

			yield return new WaitForSeconds(0.01f);
		}
	}
}
