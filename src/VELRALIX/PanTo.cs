/*
 * Game event that moves the cutscene camera toward a BaseObject's position in x and y while
 * keeping the camera's starting z.
 */
using System;
using UnityEngine;
using System.Collections;
using Vexe.Runtime.Types;
namespace VELRALIX{

	[Serializable]
	public class PanTo : GameEvent
	{
		public float speed;
		public BaseObject baseObject;

		public PanTo()
		{

		}

		public override IEnumerator IExecute()
		{
			CutsceneCamera.ii.ZOOMING_TO = false;
			if(baseObject == null)
			{
				Debug.LogWarning("No Base Object defined.");
				yield break;
			}

			// A speed of 0 becomes 1, so the pan takes roughly one second instead of never
			// advancing.
			if(speed == 0)
			{
				speed = 1;
			}
			float timer = 0;
			Vector3 DefaultPosition = CutsceneCamera.ii.cam.transform.position;
			while (timer <= 1)
			{
				timer += Time.deltaTime * speed;
				// Each frame interpolates from the camera's current position, not a fixed start,
				// so the motion eases out. It reaches the target once timer reaches 1.
				Vector3 newPos = Vector2.Lerp(CutsceneCamera.ii.cam.transform.position, baseObject.transform.position, timer);
				newPos.z = DefaultPosition.z;
				CutsceneCamera.ii.gameObject.transform.position = newPos;
				yield return new WaitForEndOfFrame();
			}

			yield return new WaitForSeconds(0.01f);

			isDone = true;
		}
	}
}
