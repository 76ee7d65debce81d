/*
 * Game event that shows or hides a BaseObject's sprite. The flag is private, so both the object
 * and the flag come from the constructor, and isDone is set before the closing 0.01 s wait.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
namespace VELRALIX{

	[Serializable]
	public class SpriteRendererVisibility : GameEvent
	{
		[Comment("Enable/Disable a Sprite Renderer visibility.", true)]
		public BaseObject baseObject;
		bool enabled;

		
		public SpriteRendererVisibility(BaseObject _baseObject, bool _enabled)
		{
			baseObject = _baseObject;
			enabled = _enabled;
		}

		public override IEnumerator IExecute()
		{

			baseObject.SetSpriteVisibility(enabled);
			isDone = true;
	
			yield return new WaitForSeconds(0.01f);
		}
	}
}
