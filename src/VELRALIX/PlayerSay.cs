/*
 * Game event that has the player say a message, passing an empty second argument. It marks itself
 * done only after the speech coroutine finishes.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
namespace VELRALIX{

	[Serializable]
	public class PlayerSay : GameEvent
	{
		
		[Paragraph]
		public string message;
		
		public PlayerSay()
		{

		}

		public override IEnumerator IExecute()
		{
			yield return CutsceneController.ii.StartCoroutine(Player.ii.ISay(message, string.Empty));
			isDone = true;
		}
	}
}
