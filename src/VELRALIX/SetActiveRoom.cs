/*
 * Game event that switches the active room through RoomManager, optionally aligning the main
 * camera, and waits for the switch. With no room it logs a warning and still finishes.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
namespace VELRALIX{

	[Serializable]
	public class SetActiveRoom : GameEvent
	{
		public Room room;
		public bool alignMainCamera;
		
		public SetActiveRoom()
		{

		}

		public override IEnumerator IExecute()
		{
			CutsceneCamera.ii.ZOOMING_TO = false;
			if(room != null)
			{
				yield return CutsceneController.ii.StartCoroutine(RoomManager.ii.ISetActiveRoom(room, alignMainCamera));
			}else
			{
				Debug.LogWarning("No room defined. Aborting!");
			}

			isDone = true;
			yield return new WaitForSeconds(0.01f);
		}
	}
}
