using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
using VELRALIX_Plugins.DIALOG_SYSTEM;

namespace VELRALIX
{
	/// <summary>
	/// A talk with an NPC, read from DialogueText. A line "#ID" opens a node, "> text -> ID" is a
	/// choice leading to node ID ("> text" ends the talk), any other line is script. A node
	/// without choices ends the talk.
	/// </summary>
	public class Dialogue : BaseBehaviour
	{
		public TextAsset DialogueText;

		private class Node
		{
			public List<string> lines = new List<string>();
			public List<string> choices = new List<string>();
			public List<string> targets = new List<string>();
		}

		public IEnumerator IExecute()
		{
			return IBegin();
		}

		/// <summary>
		/// Runs the talk in dialog mode, from the first node to its end.
		/// </summary>
		public IEnumerator IBegin()
		{
			Dictionary<string, Node> nodes = new Dictionary<string, Node>();
			Node node = null;
			string id = null;
			foreach(string raw in Utilities.splitString(DialogueText.text))
			{
				string line = raw.Trim();
				if(line.StartsWith("#"))
				{
					string nodeID = line.Substring(1).Trim();
					node = new Node();
					nodes[nodeID] = node;
					if(id == null)
						id = nodeID;
				}
				else if(node != null && line.StartsWith(">"))
				{
					int arrow = line.LastIndexOf("->");
					node.choices.Add((arrow < 0 ? line.Substring(1) : line.Substring(1, arrow - 1)).Trim());
					node.targets.Add(arrow < 0 ? null : line.Substring(arrow + 2).Trim());
				}
				else if(node != null && line.Length > 0)
				{
					node.lines.Add(line);
				}
			}

			GameMode mode = GameState.ii.GAME_MODE;
			bool popover = Inventory.ii.popoverCanvas.enabled;
			GameState.ii.ActiveDialog = this;
			yield return StartCoroutine(GameState.ii.IEnterDialogMode());

			GameEventParser p = new GameEventParser();
			p.callerBaseObject = GetComponentInParent<BaseObject>();
			p.callerAction = GetComponentInParent<Actions>();

			while(id != null && nodes.TryGetValue(id, out node))
			{
				foreach(string line in node.lines)
					yield return CutsceneController.ii.StartCoroutine(p.IParseGameEvent(line));
				if(node.choices.Count == 0)
					break;

				GameState.ii.DIALOG_CHOICE_GUI_OPEN = true;
				DialogueGUI.ii.Show(node.choices);
				while(DialogueGUI.ii.Picked < 0)
					yield return null;
				GameState.ii.DIALOG_CHOICE_GUI_OPEN = false;
				id = node.targets[DialogueGUI.ii.Picked];
			}

			GameState.ii.DIALOG = false;
			GameState.ii.ActiveDialog = null;
			GameState.ii.GAME_MODE = mode;
			Inventory.ii.popoverCanvas.enabled = popover;
			CutsceneCamera.ii.Disable(GameState.ii);
		}
	}
}
