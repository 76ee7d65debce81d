/*
 * Game event that zooms the cutscene camera at the given speed.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
namespace VELRALIX{
	
	[Serializable]
	public class Zoom : GameEvent
	{

		public float speed;
		public float time;

		[Comment("Wait Until the event is done before continuing or trigger the event and move on" ,true)]
		public bool waitEnd;
		
		public Zoom()
		{
			
		}
		
		public override IEnumerator IExecute()
		{
			// With waitEnd, the timed zoom always runs to completion before the event continues.
			// Otherwise the zoom is started in the background, using the timed overload only when
			// time is positive, and the event finishes after 0.1 s.
			if(waitEnd)
			{
				yield return CutsceneController.ii.StartCoroutine(CutsceneCamera.ii.Zoom(speed,time));
			}else{
				Debug.Log("Zoominig at: "+speed+ " for "+time+ " seconds");
				if(time > 0)
				{
					CutsceneController.ii.StartCoroutine(CutsceneCamera.ii.Zoom(speed, time));
				}else
				{
					CutsceneController.ii.StartCoroutine(CutsceneCamera.ii.Zoom(speed));
				}
			}

			yield return new WaitForSeconds(0.1f);
			isDone = true;
		}
		
		
	}
}
