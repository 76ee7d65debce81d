/*
 * Runs a list of CutSceneAction steps in order as one game event. Begin starts IExecute on the
 * cutscene controller, which waits for each action's IBegin coroutine to finish before starting
 * the next, then pauses 0.1 s and calls End. End clears each action's started and ended flags so
 * the list can play again, then sets hasRun and isDone.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;

namespace VELRALIX{

	[Serializable]
	public class CutScene : GameEvent
	{
		
		public bool hasRun;
		public bool runOnce;
		
		public List<CutSceneAction> Actions;
		
		public CutScene()
		{
			
		}
		
		
		[Show]
		public void Begin()
		{
			CutsceneController.ii.StartChildCoroutine(IExecute());
		}
		
		public override IEnumerator IExecute()
		{
			
			StartCutscene();
			foreach(CutSceneAction action in Actions)
			{
				yield return CutsceneController.ii.StartCoroutine(action.IBegin());
			}
			yield return new WaitForSeconds(0.1f);
			End();
		}

		public void End()
		{
			foreach(CutSceneAction a in Actions)
			{
				a.started = false;
				a.ended = false;
			}

			
			
			hasRun = true;
            StopCutscene();
			isDone = true;
		}
		
		public bool HasRunOnce()
		{
			// When runOnce is false this always reports false, so the cutscene never counts as
			// already played.
			if(runOnce)
			{
				return hasRun;
			}
			else
			{
				return false;
			}
		}

		public static void StartCutscene()
		{
		}

		public static void StopCutscene()
		{
		}

		public override string ToString ()
		{
			int count = 0;
			if(Actions != null)
			{
				count = Actions.Count;
			}
			return "Cutscene - ("+count+" actions)";
		}

		public override void Execute ()
		{

		}
	}
}
