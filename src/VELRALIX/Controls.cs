using UnityEngine;
using System;
using Vexe.Runtime.Types;

namespace VELRALIX
{
	/// <summary>
	/// Reads the player's input each frame. Mouse: hover shows the hotspot label, a click on an
	/// object focuses it and combines, opens the popup or runs its one-click action, a click on the
	/// floor walks there, a click while someone speaks skips the line. Keyboard: left/right walk
	/// (Keyboard mode only), HotSpotsGUI's keys act on the focused object.
	/// </summary>
	public class Controls : BaseBehaviour
	{
		public InputType inputType = InputType.KeyboardAndMouse;

		private static Controls _ii = null;
		public static Controls ii
		{
			get
			{
				if(_ii==null)
				{
					_ii = (Controls) FindObjectOfType(typeof(Controls));
				}
				return _ii;
			}
		}

		void Update()
		{
			if(inputType != InputType.Keyboard)
			{
				UpdateMouse();
			}
			if(inputType != InputType.Mouse)
			{
				UpdateKeyboard();
			}
		}

		/// <summary>
		/// False while a cutscene, the popup, phablet, datalog reader, a dialogue, a speech or an
		/// action has the game. Inside examine zoom or close-up the zoom's own action doesn't count.
		/// </summary>
		bool CanAct()
		{
			GameState gs = GameState.ii;
			return !ActionsPopup.ii.IsOpen() && gs.GAME_MODE != GameMode.Cutscene && !gs.BUSY && !gs.PHABLET_OPEN && !gs.DATALOG_READER_OPEN
				&& !gs.DIALOG && !gs.SOMEONETALKING && !gs.PERFORMING_IN_ZOOM_ACTION && !gs.PERFORMING_IN_CLOSE_UP_ACTION
				&& (!gs.PERFORMING_ACTION || gs.EXAMINE_ZOOM || gs.CLOSE_UP);
		}

		void UpdateMouse()
		{
			GameState gs = GameState.ii;
			bool click = Input.GetMouseButtonDown(0);
			if(click && gs.SOMEONETALKING)
			{
				Actor.SkipNextText(true);
				return;
			}
			if(!CanAct())
			{
				return;
			}
			Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			bool zoom = gs.EXAMINE_ZOOM || gs.CLOSE_UP;
			LayerMask layer = zoom ? Defaults.ii.InteractiveInZoomLayer : Defaults.ii.InteractiveLayer;
			RaycastHit2D hit = Physics2D.Raycast(point, Vector2.zero, float.PositiveInfinity, layer);
			InteractiveObject obj = hit ? hit.collider.GetComponent<InteractiveObject>() : null;
			if(obj != null)
			{
				HotSpotsGUI.ii.UpdateText(obj);
			}
			else
			{
				HotSpotsGUI.ii.ClearText();
			}
			if(!click)
			{
				return;
			}
			if(obj != null)
			{
				Player.ii.FocusedObject = obj;
				if(Player.ii.SelectedInventoryObject != null)
				{
					CharacterActions.Combine(obj);
				}
				else if(obj.interactionMode == InteractionMode.OneClick)
				{
					ActionsPopup.ii.GetClickedAction(obj.OneClickAction);
				}
				else
				{
					ActionsPopup.ii.Show();
				}
			}
			else if(!zoom && RoomManager.ii.ActiveRoom.IsWalkable && !RoomManager.ii.ActiveRoom.DisableMovement)
			{
				Player.ii.StartCoroutine(Player.ii.MoveTo(point, Player.ii.WalkSpeed));
			}
		}

		void UpdateKeyboard()
		{
			if(!CanAct() || RoomManager.ii.ActiveRoom.DisableMovement)
			{
				PlayerMovement.ii.SetMovement(0f);
				return;
			}
			// The arrows walk only in Keyboard mode, where PlayerMovement checks the walls.
			float movement = 0f;
			bool arrows = inputType == InputType.Keyboard;
			if(arrows && Input.GetKey(KeyCode.LeftArrow))
			{
				movement = -1f;
			}
			if(arrows && Input.GetKey(KeyCode.RightArrow))
			{
				movement = 1f;
			}
			Player.ii.Face(movement);
			PlayerMovement.ii.SetMovement(movement);

			InteractiveObject obj = Player.ii.FocusedObject;
			if(obj == null)
			{
				return;
			}
			HotSpotsGUI keys = HotSpotsGUI.ii;
			if(obj.usable && KeyDown(keys.UseKey))
			{
				CharacterActions.Use(obj);
			}
			else if(obj.takeable && KeyDown(keys.TakeKey))
			{
				CharacterActions.Take(obj);
			}
			else if(obj.examinable && KeyDown(keys.LookKey))
			{
				CharacterActions.Examine(obj);
			}
			else if(obj.openable && KeyDown(keys.OpenKey))
			{
				CharacterActions.OpenClose(obj);
			}
		}

		/// <summary>
		/// HotSpotsGUI holds the keys as their KeyCode names, e.g. "E".
		/// </summary>
		static bool KeyDown(string key)
		{
			return !string.IsNullOrEmpty(key) && Input.GetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), key, true));
		}
	}
}
