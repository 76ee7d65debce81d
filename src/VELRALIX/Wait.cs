/*
 * Game event that logs the duration, waits time seconds, then marks itself done. A time of zero
 * still yields one wait.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
namespace VELRALIX{

	[Serializable]
	public class Wait : GameEvent
	{
		[fSlider(0f,60f)]
		public float time;
		
		public Wait()
		{

		}

		public override  IEnumerator IExecute()
		{
			Debug.Log("Waiting "+time+"Seconds.");
			yield return new WaitForSeconds(time);
			isDone = true;
		}
	}
}
