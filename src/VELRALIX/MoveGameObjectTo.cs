/*
 * Game event that slides a GameObject from its current position to endPosition. Each frame, timer
 * advances by deltaTime times movementSpeed, so a speed of 2 finishes in about half a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;

namespace VELRALIX{
	public class MoveGameObjectTo : GameEvent
	{
		
		public GameObject gameObject;
		public float movementSpeed;
		private float timer;
		public Transform endPosition;

		public MoveGameObjectTo()
		{

		}

		public override IEnumerator IExecute()
		{
			Vector2 startPosition = gameObject.transform.position;
			timer = 0;
			while (timer <= 1)
			{
				timer += Time.deltaTime * movementSpeed;
				// Both points pass through Vector2, so the result always has z of 0. Lerp clamps
				// at 1, so the last step lands exactly on the end position.
				Vector3 newPos = Vector2.Lerp(startPosition, endPosition.position, timer);
				
				gameObject.transform.position = newPos;
				yield return new WaitForEndOfFrame();
			}
			
			yield return new WaitForSeconds(0.1f);
			isDone = true;
		}
	}
}
