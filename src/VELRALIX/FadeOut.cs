/*
 * Game event that runs the camera fade-out for fadeTime on the cutscene controller and waits for
 * it. It marks itself done before a short 0.01 s pause.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
namespace VELRALIX{

	[Serializable]
	public class FadeOut : GameEvent
	{
		public float fadeTime;

		public FadeOut()
		{

		}

		public override IEnumerator IExecute()
		{
			yield return CutsceneController.ii.StartCoroutine(CameraEffects.ii.IFadeOut(fadeTime));
			Debug.Log("Fade Done");
			isDone = true;
			yield return new WaitForSeconds(0.01f);
		}
	}
}
