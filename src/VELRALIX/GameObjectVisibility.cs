/*
 * Game event that activates or deactivates a GameObject according to enable. It sets isDone before
 * the closing 0.01 s wait, so anything polling isDone can move on before the coroutine ends.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
namespace VELRALIX{

	[Serializable]
	public class GameObjectVisibility : GameEvent
	{
		[Comment("Enable/Disable a gameObject visibility.", true)]
		public GameObject gameObject;
		public bool enable;

		public GameObjectVisibility()
		{

		}

		public override IEnumerator IExecute()
		{
			
			gameObject.SetActive(enable);
			isDone = true;
	
			yield return new WaitForSeconds(0.01f);
		}
	}
}
