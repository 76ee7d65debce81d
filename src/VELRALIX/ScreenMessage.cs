/*
 * Game event that shows a title and subtitle through ScreenMessages for time seconds and waits for
 * the display to finish. A time of zero is replaced by one second.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
namespace VELRALIX{

	[Serializable]
	public class ScreenMessage : GameEvent
	{
		
		public string title;
		public string subTitle;
		public float time;
		
		public ScreenMessage()
		{

		}

		public override IEnumerator IExecute()
		{	
			if(time == 0)
			{
				time = 1.0f;
			}

		
			yield return CutsceneController.ii.StartCoroutine(ScreenMessages.ii.IShowMessage(title,subTitle, time));
		
			isDone = true;
		}
	}
}
