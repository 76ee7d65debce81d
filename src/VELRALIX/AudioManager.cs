/*
 * Gives access through ii to the scene's AudioManager and its AudioSource, found by
 * FindObjectOfType on first use.
 */
using UnityEngine;
using Newtonsoft.Json;

using Vexe.Runtime.Types;

namespace VELRALIX
{
	[DefineCategory("Status", "Events", "Setup")]
	public class AudioManager : BaseBehaviour
	{
		public AudioSource audioSource;
		
		private static AudioManager _ii = null;
		public static AudioManager ii
		{ 
			get
			{
				if(_ii==null)
				{
					_ii = (AudioManager) FindObjectOfType (typeof(AudioManager));
				}
				return _ii;
			} 
		}
		public void PlaySound()
		{
			
		}
	}
}
