using UnityEngine;

namespace VELRALIX
{
	/// <summary>
	/// What the player does to an object: each runs the object's module for the action.
	/// </summary>
	public static class CharacterActions
	{
		public static void Examine(InteractiveObject obj)
		{
			obj.GetComponent<Examinable>().Execute(Player.ii);
		}

		public static void Use(InteractiveObject obj)
		{
			obj.GetComponent<Usable>().Execute(Player.ii);
		}

		public static void OpenClose(InteractiveObject obj)
		{
			obj.GetComponent<Openable>().Execute(Player.ii);
		}

		/// <summary>
		/// Runs the object's dialogue; an actor without one greets.
		/// </summary>
		public static void Talk(InteractiveObject obj)
		{
			Dialogue dialogue = obj.GetComponent<Dialogue>();
			if(dialogue != null)
			{
				CutsceneController.ii.StartChildCoroutine(dialogue.IExecute());
			}
			else
			{
				obj.GetComponent<Actor>().Greet();
			}
		}

		public static void Exit(InteractiveObject obj)
		{
			obj.GetComponent<Exit>().Execute(Player.ii);
		}

		public static void Take(InteractiveObject obj)
		{
			obj.GetComponent<Item>().Execute(Player.ii);
		}

		/// <summary>
		/// Uses the selected inventory item with obj, which becomes the focused object.
		/// </summary>
		public static void Combine(InteractiveObject obj)
		{
			Player.ii.FocusedObject = obj;
			if(Player.ii.SelectedInventoryObject != null)
			{
				Player.ii.SelectedInventoryObject.Execute(Player.ii);
			}
		}

		public static void Custom(InteractiveObject obj)
		{
			obj.GetComponent<CustomAction>().Execute(Player.ii);
		}
	}
}
