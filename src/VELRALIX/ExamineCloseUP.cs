/*
 * Shows an object up close: its interactive children switch to InteractiveInZoom, it slides from
 * below the camera to the camera's center, and the inventory is shown or hidden as asked. The
 * coroutine then waits until Close is called while no actions popup is open, hides the canvas and
 * inventory, slides the object back out and returns it to where it started.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;

namespace VELRALIX
{
	public class ExamineCloseUP : BaseBehaviour
	{
		public Canvas canvas;
		private bool close;
		public bool ShowInventory;
		
		private static ExamineCloseUP _ii = null;
		public static ExamineCloseUP ii
		{ 
			get
			{
				if(_ii==null)
				{
					_ii = (ExamineCloseUP) FindObjectOfType (typeof(ExamineCloseUP));
				}
				return _ii;
			} 
		}

		public IEnumerator IExecute(GameObject obj, Vector2 offset, bool animate, bool showInventory)
		{
			ShowInventory = showInventory;
			GameState.ii.GAME_MODE = GameMode.ExamineCloseUp;
			close = false;
			float animationTime = 1f;
			InteractiveObject[] childObjects = obj.GetComponentsInChildren<InteractiveObject>();
			foreach (InteractiveObject _obj in childObjects) 
			{
				_obj.SwitchState(ObjectStates.InteractiveInZoom);
			}
			Vector2 originalpos = obj.transform.position;
			Vector2 centerPos = CutsceneCamera.ii.transform.position;
			// Example: a camera at (0,0), a zero offset and a sprite 3 units tall put the start at
			// (0,-10).
			Vector2 offScreenPos = (Vector2)CutsceneCamera.ii.transform.position + offset - new Vector2(0,obj.GetComponent<UnityEngine.SpriteRenderer>().sprite.bounds.size.y + 7);
			obj.transform.position = offScreenPos;
			if(animate)
			{

				// Each frame moves a share t of the remaining distance, with t rising to 0.5 over
				// about half a second, so the object eases in without being set exactly to
				// centerPos.
				for(float t = 0;t < 0.5f;t+=Time.deltaTime/animationTime)
				{
					Vector2 newPos = Vector2.Lerp(obj.transform.position, centerPos, t);
					obj.transform.position = newPos;
					yield return null;
				}

			}
			else
			{
				obj.transform.position = centerPos;
			}
			GameState.ii.CLOSE_UP = true;
			if(showInventory && !Inventory.ii.isVisible)
				yield return StartCoroutine(Inventory.ii.IShow());
			if(!showInventory && Inventory.ii.isVisible)
				yield return StartCoroutine(Inventory.ii.IHide());

			Inventory.ii.popoverCanvas.enabled = true;
			canvas.enabled = true;

			while(!close)
			{
				yield return new WaitForSeconds(0.01f);
			}
			canvas.enabled = false;
			yield return StartCoroutine(Inventory.ii.IHide());
			if(animate)
			{

				for(float t = 0;t < 0.5f;t+=Time.deltaTime/animationTime)
				{
					Vector2 newPos = Vector2.Lerp(obj.transform.position, offScreenPos, t);
					obj.transform.position = newPos;
					yield return null;
				}

			}
			else
			{
				obj.transform.position = offScreenPos;
			}
			obj.transform.position = originalpos;
			close = false;
			

			GameState.ii.CLOSE_UP = false;
			yield return new WaitForSeconds(0.01f);
		}
		public void Close ()
		{
			if(!ActionsPopup.ii.IsOpen())
			{
				close = true;
			}
		}
	}
}
