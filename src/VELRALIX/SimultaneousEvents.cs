/*
 * Game event that starts every child event's coroutine at once on the cutscene controller. It then
 * checks each child's isDone every 0.5 s and finishes 0.1 s after all of them report done.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
namespace VELRALIX{

	[Serializable]
	public class SimultaneousEvents : GameEvent
	{
		public List<GameEvent> simultaneousEvents;
		
		public SimultaneousEvents()
		{

		}

		public override IEnumerator IExecute()
		{
			// A null or empty list finishes immediately, without any wait.
			if(simultaneousEvents != null && simultaneousEvents.Count > 0)
			{
				foreach(GameEvent ge in simultaneousEvents)
				{
					
					CutsceneController.ii.StartCoroutine(ge.IExecute());
				}

				foreach(GameEvent ge in simultaneousEvents)
				{
					while(!ge.isDone)
					{	
						yield return new WaitForSeconds(0.5f);
					}
				}
				yield return new WaitForSeconds(0.1f);
			}
			isDone = true;

			
		}
	}
}
