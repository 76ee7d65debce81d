/*
 * Game event that shows or hides only the inventory slots, according to SetVisible. It marks
 * itself done after the inventory's show or hide coroutine completes.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
namespace VELRALIX{

	[Serializable]
	public class SetInventoryVisibilty : GameEvent
	{
		
		public bool SetVisible;

		public SetInventoryVisibilty()
		{

		}

		public override  IEnumerator IExecute()
		{
			
			if(SetVisible)
			{
				yield return CutsceneController.ii.StartCoroutine(Inventory.ii.IShowInventorySlotsOnly());
			}else
			{
				yield return CutsceneController.ii.StartCoroutine(Inventory.ii.IHideInventorySlotsOnly());

			}

			isDone = true;
		}

		
	}
}
