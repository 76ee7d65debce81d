/*
 * Singleton subtitle panel, found by FindObjectOfType on first use of ii and cached; on Start it
 * shows or hides the text and its background to match the ShowSubtitles option.
 */
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;

namespace VELRALIX
{
	public class ActorSpeech : BaseBehaviour
	{
		public Text ActorSpeechTextUI;
		public Image BackgroundUIImage;
		
		private static ActorSpeech _ii = null;
		public static ActorSpeech ii
		{ 
			get
			{
				if(_ii==null)
				{
					_ii = (ActorSpeech) FindObjectOfType (typeof(ActorSpeech));
				}
				return _ii;
			} 
		}

		// Use this for initialization
		void Start ()
		{
			if(GameOptions.ii.Settings["ShowSubtitles"] == (GameData)true)
				ShowUI();
			else
				HideUI();
		}
		public void ShowUI()
		{
			BackgroundUIImage.enabled = true;
			ActorSpeechTextUI.enabled = true;
		}
		public void HideUI()
		{
			BackgroundUIImage.enabled = false;
			ActorSpeechTextUI.enabled = false;
		}
	}
}
