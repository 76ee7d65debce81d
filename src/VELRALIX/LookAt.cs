/*
 * Game event that turns an actor toward a BaseObject. When no actor is set it uses the player, and
 * it writes that fallback into the field, so it persists for later runs.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
namespace VELRALIX{

	[Serializable]
	public class LookAt : GameEvent
	{	
		public Actor actor;
		public BaseObject obj;
		
		public LookAt()
		{

		}

		public override IEnumerator IExecute()
		{
			if(actor == null)
			{
				actor = Player.ii;
			}

			actor.LookAt(obj);

			yield return new WaitForSeconds(0.1f);

			isDone = true;
		}
		
	}
}
