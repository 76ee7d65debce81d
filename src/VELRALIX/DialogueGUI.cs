using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Vexe.Runtime.Types;

namespace VELRALIX_Plugins.DIALOG_SYSTEM
{
	/// <summary>
	/// The dialogue's choice buttons. Picked is the index of the button clicked, -1 while none is.
	/// </summary>
	public class DialogueGUI : BaseBehaviour
	{
		private static DialogueGUI _ii = null;
		public static DialogueGUI ii
		{
			get
			{
				if(_ii==null)
				{
					_ii = (DialogueGUI) FindObjectOfType(typeof(DialogueGUI));
				}
				return _ii;
			}
		}

		[System.Serializable]
		public class DialogueButton
		{
			public Button button;
			public Text buttonText;
		}

		public Canvas canvas;
		public List<DialogueButton> Buttons;
		public int Picked = -1;

		private void Start()
		{
			for(int i = 0; i < Buttons.Count; i++)
			{
				int n = i;
				Buttons[i].button.onClick.AddListener(() => Pick(n));
			}
		}

		/// <summary>
		/// Shows one button per choice. Choices beyond the buttons are not shown.
		/// </summary>
		public void Show(List<string> choices)
		{
			Picked = -1;
			for(int i = 0; i < Buttons.Count; i++)
			{
				Buttons[i].button.gameObject.SetActive(i < choices.Count);
				if(i < choices.Count)
					Buttons[i].buttonText.text = choices[i];
			}
			canvas.enabled = true;
		}

		public void Pick(int index)
		{
			Picked = index;
			canvas.enabled = false;
		}
	}
}
