using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Vexe.Runtime.Types;

namespace VELRALIX
{
	/// <summary>
	/// The PM screen. It shows one message until the player closes it.
	/// </summary>
	public class PrivateMessagesGUI : BaseBehaviour
	{
		private static PrivateMessagesGUI _ii = null;
		public static PrivateMessagesGUI ii
		{
			get
			{
				if(_ii==null)
				{
					_ii = (PrivateMessagesGUI) FindObjectOfType(typeof(PrivateMessagesGUI));
				}
				return _ii;
			}
		}

		/// <summary>
		/// None while closed, then Opening, Open and Closing.
		/// </summary>
		public enum State
		{
			None,
			Opening,
			Open,
			Closing
		}

		public State state = State.None;

		public Canvas canvas;
		public CanvasGroup canvasGroup;
		public Text usernameField;
		public Text bodyField;

		/// <summary>
		/// Alpha per second of the opening and closing fades.
		/// </summary>
		public float fadeSpeed = 5;

		/// <summary>
		/// Shows a message. Ignored unless the screen is closed.
		/// </summary>
		public void Open(string username, string body)
		{
			if(state != State.None)
				return;
			usernameField.text = username;
			bodyField.text = body;
			canvas.enabled = true;
			StartCoroutine(IFade(State.Opening, 1, State.Open));
		}

		/// <summary>
		/// Called by the screen's close button.
		/// </summary>
		public void Close()
		{
			if(state != State.Open)
				return;
			StartCoroutine(IFade(State.Closing, 0, State.None));
		}

		private IEnumerator IFade(State during, float target, State after)
		{
			state = during;
			float from = canvasGroup.alpha;
			for(float t = 0; t < 1; t += fadeSpeed * Time.deltaTime)
			{
				canvasGroup.alpha = Mathf.Lerp(from, target, t);
				yield return null;
			}
			canvasGroup.alpha = target;
			canvas.enabled = target > 0;
			state = after;
		}
	}
}
