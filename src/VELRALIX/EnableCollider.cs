/*
 * Game event that asks a BaseObject to activate the colliders at the given indices, waits one
 * frame, then marks itself done.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
namespace VELRALIX{

	[Serializable]
	public class EnableCollider : GameEvent
	{
		public BaseObject baseObject;
		public int[] collidersIndex;
		public EnableCollider(BaseObject _baseObject, int[] _colidersIndex)
		{
			baseObject = _baseObject;
			collidersIndex = _colidersIndex;
		}

		public override IEnumerator IExecute()
		{
			
			baseObject.ActivateCollider(collidersIndex);

			yield return null;

			isDone = true;
		}
	}
}
