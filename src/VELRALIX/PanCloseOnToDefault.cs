/*
 * Game event that eases the cutscene camera's orthographic size back to the main camera's size. It
 * starts from whatever size the cutscene camera has when it begins.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
namespace VELRALIX{

	[Serializable]
	public class PanCloseOnToDefault : GameEvent
	{
		public float speed;
		public float margin;
		public BaseObject baseObject;

		public PanCloseOnToDefault()
		{
			speed = 5;
		}
		public PanCloseOnToDefault(float _speed)
		{
			speed = _speed;
		}

		public override IEnumerator IExecute()
		{	
			CutsceneCamera.ii.ZOOMING_TO = false;
			float timer = 0;
			float _currentOrtoSize = CutsceneCamera.ii.cam.orthographicSize;
			float _originalOrtoSize = Camera.main.orthographicSize;
			// Each frame, timer grows by speed times deltaTime, so the default speed of 5
			// completes in about 0.2 s. Lerp clamps once timer passes 1.
			while (timer <= 1)
			{
				timer += speed * Time.deltaTime;
				float newOrt = Mathf.Lerp(_currentOrtoSize, _originalOrtoSize, timer);
				CutsceneCamera.ii.cam.orthographicSize = newOrt;
				yield return null;
			}


			isDone = true;
		}
	}
}
