/*
 * Runs a zoom view of an object: the parent becomes non-interactive and the given children
 * InteractiveInZoom, the canvas and cutscene overlay appear, and the inventory is shown or hidden
 * as asked. After Close, it hides them, pans the camera back to default, swaps the states back and
 * clears EXAMINE_ZOOM.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;

namespace VELRALIX
{
   	public class ExamineZoom : BaseBehaviour
	{
		public Canvas canvas;
		private bool close;
		public bool ShowInventory;
		
		private static ExamineZoom _ii = null;
		public static ExamineZoom ii
		{ 
			get
			{
				if(_ii==null)
				{
					_ii = (ExamineZoom) FindObjectOfType (typeof(ExamineZoom));
				}
				return _ii;
			} 
		}

		public IEnumerator IExecute(InteractiveObject parent, List<InteractiveObject> childs, bool showInventory)
		{
			ShowInventory = showInventory;
			GameState.ii.GAME_MODE = GameMode.ExamineZoom;
			close = false;
			parent.SwitchState(ObjectStates.NonInteractive);
			foreach (InteractiveObject obj in childs) 
			{
				obj.SwitchState(ObjectStates.InteractiveInZoom);
			}
			GameState.ii.EXAMINE_ZOOM = true;
			canvas.enabled = true;
			CutsceneCamera.ii.CutscenesOverlay.enabled = true;


			
			if(showInventory && !Inventory.ii.isVisible)
				yield return StartCoroutine(Inventory.ii.IShow());
			if(!showInventory && Inventory.ii.isVisible)
				yield return StartCoroutine(Inventory.ii.IHide());
			
			Inventory.ii.popoverCanvas.enabled = true;
			while(!close)
			{
				yield return new WaitForSeconds(0.01f);
			}
			canvas.enabled = false;
			CutsceneCamera.ii.CutscenesOverlay.enabled = false;
			// The inventory is hidden on exit whatever showInventory was.
			yield return StartCoroutine(Inventory.ii.IHide());
			
			yield return StartCoroutine(new PanCloseOnToDefault().IExecute());

			parent.SwitchState(ObjectStates.Interactive);
			foreach (InteractiveObject obj in childs) 
			{
				obj.SwitchState(ObjectStates.NonInteractive);
			}
			GameState.ii.EXAMINE_ZOOM = false;
			yield return new WaitForSeconds(0.001f);

			// Reset last, after the states are restored; IClose waits on this.
			close = false;

		}
		public void Close ()
		{
			if(!ActionsPopup.ii.IsOpen())
			{
				close = true;
			}
		}
		public void CloseAndReturnToGame()
		{
			if(!ActionsPopup.ii.IsOpen())
			{
				close = true;
			}
		}
		/// <summary>
		/// Sets close and waits until a running IExecute clears it, so callers resume after the
		/// zoom is fully left; with none running it keeps waiting.
		/// </summary>
		public IEnumerator IClose()
		{
			close = true;
			while(close)
			{
				yield return new WaitForSeconds(0.01f);
			}
		}
		public void HideCanvas()
		{
			canvas.enabled = false;
		}
		public void ShowCanvas()
		{
			canvas.enabled = true;
		}
	}
}
