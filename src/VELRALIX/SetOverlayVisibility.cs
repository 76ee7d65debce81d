/*
 * Game event that enables or disables the cutscene camera's overlay component according to
 * SetVisible. It marks itself done after a 0.01 s wait.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
namespace VELRALIX{

	[Serializable]
	public class SetOverlayVisibility : GameEvent
	{
		
		public bool SetVisible;

		public SetOverlayVisibility()
		{

		}

		public override  IEnumerator IExecute()
		{
			
			if(SetVisible)
			{
				
				CutsceneCamera.ii.CutscenesOverlay.enabled = true;
			}else
			{
				
				CutsceneCamera.ii.CutscenesOverlay.enabled = false;
			}

			yield return new WaitForSeconds(0.01f);

			isDone = true;
		}

		
	}
}
