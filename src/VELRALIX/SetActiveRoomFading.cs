/*
 * Game event that fades out, switches the active room with camera alignment, then fades back in.
 * Each step waits for the previous one to finish.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
namespace VELRALIX{

	[Serializable]
	public class SetActiveRoomFading : GameEvent
	{
		public Room room;
		public float fadeSpeed;
		
		public SetActiveRoomFading()
		{

		}

		public override IEnumerator IExecute()
		{
			if(room == null)
			{
				Debug.LogWarning("No room defined. Aborting");
				yield break;
			}

			// A fadeSpeed of 0 becomes 5, and that value is passed to both the fade-out and the
			// fade-in.
			if(fadeSpeed == 0)
			{
				fadeSpeed = 5;
			}

			yield return CutsceneController.ii.StartCoroutine(CameraEffects.ii.IFadeOut(fadeSpeed));
			yield return CutsceneController.ii.StartCoroutine(RoomManager.ii.ISetActiveRoom(room,true));
			yield return CutsceneController.ii.StartCoroutine(CameraEffects.ii.IFadeIn(fadeSpeed));

			isDone = true;
		}
	}
}
