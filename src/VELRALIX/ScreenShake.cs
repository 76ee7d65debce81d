/*
 * Game event that jitters a camera, the cutscene camera if none is set, by a random offset within
 * shakeAmount every 0.1 s until the scaled shake time runs out, then restores its position. With
 * waitEnd the shake runs inside IExecute. Otherwise IParallelShake is started on the cutscene
 * controller and IExecute returns at once, so isDone is set only when the parallel shake ends.
 * Both loops share originalPosition, shakeTime and defaultShakeTime.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
namespace VELRALIX{

	[Serializable]
	public class ScreenShake : GameEvent
	{	
		[Comment("Camera to apply the shaking. Uses the cutscene camera if null." , true)][Show]
		public Camera CameraToShake;

		/// <summary>
		/// Captured when the shake starts and restored at its end, so the camera returns exactly to
		/// where it was.
		/// </summary>
		Vector3 originalPosition;

		[Comment("How long the object should shake for." , true)][fSlider(0f,60f)]
		public float shakeTime;
		
		[fSlider(0.0f,10f)][Comment("Amplitude of the shake. A larger value shakes the camera harder." , true)]
		public float shakeAmount = 0.7f;
		
		
		[fSlider(0f,10f)][Comment("The rate at whcih the shake decreases." , true)]
		public float decreaseFactor = 1.0f;
		
		[Comment("Should we wait until the animation is done to continue?" , true)]

		public bool waitEnd;
		
		private float defaultShakeTime;
		
		public ScreenShake()
		{

		}

		public override IEnumerator IExecute()
		{
			if(CameraToShake == null)
			{
				CameraToShake = CutsceneCamera.ii.cam;
			}

			// The slider value is divided by ten, so 30 becomes 3. Each 0.1 s step then subtracts
			// only one frame's deltaTime times decreaseFactor. The slider value is kept and put
			// back when the shake ends, so the event can run again.
			defaultShakeTime = shakeTime;
			shakeTime = shakeTime/10;
			originalPosition = CameraToShake.transform.position;
			if(waitEnd)
			{
				while (shakeTime > 0)
				{
					// The Vector2 keeps only x and y, so z never changes. With shakeAmount 0.7 the
					// offset's length stays at or below 0.7.
					Vector2 rndPos = UnityEngine.Random.insideUnitSphere * shakeAmount;
					CameraToShake.transform.position = originalPosition + (Vector3)rndPos;
					shakeTime -= Time.deltaTime * decreaseFactor;
					yield return new WaitForSeconds(0.1f);
				}
				CameraToShake.transform.position = originalPosition;
				shakeTime = defaultShakeTime;
				isDone = true;
			}else{
				CutsceneController.ii.StopCoroutine(IParallelShake());
				CutsceneController.ii.StartCoroutine(IParallelShake());
			}
			
		}

		public IEnumerator IParallelShake()
		{
			while (shakeTime > 0)
			{
				Vector2 rndPos = UnityEngine.Random.insideUnitSphere * shakeAmount;
				CameraToShake.transform.position = originalPosition + (Vector3)rndPos;
				shakeTime -= Time.deltaTime * decreaseFactor;
				yield return new WaitForSeconds(0.1f);
			}
			CameraToShake.transform.position = originalPosition;
			shakeTime = defaultShakeTime;
			isDone = true;
		}
	}
}
