/*
 * Animates a mouth from a playing AudioSource: ILipSync either walks a phoneme timing text or
 * plays a Default trigger until the audio stops, and both paths end with REST. Default and REST
 * are also sent to each mirror's mouth animator through the parent Actor, but phoneme triggers are
 * not. Start must run first, since it fills animator and actor.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;
using Vexe.Runtime.Types;

namespace VELRALIX
{
	public class ActorMouthController : BaseBehaviour
	{		
		private Sprite _sprite;
		private SpriteRenderer _spriteRenderer;
		public Sprite sprite
		{ 
			get 
			{
				// Re-read from the renderer on every get, so a value given to the setter is
				// overwritten.
				if (spriteRenderer != null) _sprite = spriteRenderer.sprite;
				else _sprite = null; 
				return _sprite; 
			}
			set { _sprite = value; }
		}
		public SpriteRenderer spriteRenderer
		{ 
			get 
			{
				if (GetComponent<SpriteRenderer>() != null) _spriteRenderer = GetComponent<SpriteRenderer>();
				else _spriteRenderer = null; 
				return _spriteRenderer; 
			}
			set { _spriteRenderer = value; }
		}
		public Animator animator;
		public Actor actor;
		public float timeBetweenPhonemeCheck = 0.05f;

		// Use this for initialization
		void Start ()
		{
			if (GetComponent<Animator>() != null) animator = GetComponent<Animator>();
			actor = GetComponentInParent<Actor>();
		}
		public void StartTalking()
		{
			
		}
		public void StartDefaultTalking()
		{
			if (animator != null) animator.SetTrigger("Default");
			
			// actor comes from GetComponentInParent in Start, so an Actor parent is required here.
			if(actor.actorMirrors.Count > 0)
			{
				foreach(ActorMirror a in actor.actorMirrors)
				{
					a.mouthController.animator.SetTrigger("Default");
				}
			}
		}
		public void StopTalking() 
		{
			if (animator != null) animator.SetTrigger("REST");
			
			if(actor.actorMirrors.Count > 0)
			{
				foreach(ActorMirror a in actor.actorMirrors)
				{
					a.mouthController.animator.SetTrigger("REST");
				}
			}
		}
		public IEnumerator ILipSync(AudioSource audio, TextAsset phonemeText)
		{
			if(phonemeText != null)
			{
				string[] splittedText = phonemeText.text.Split('\n');

				while(audio.isPlaying)
				{
					// Each line's trigger is set as soon as the previous line's wait ends, held
					// until audio.time reaches this line's start time, then reset; after the last
					// line the text restarts from the top.
					foreach (string line in splittedText) 
					{
						int firstCommaIndex = line.IndexOf(',');
						// A line without a comma, such as the empty one after a final newline, is skipped.
						if (firstCommaIndex < 0) continue;
						string phoneme = line.Substring(0, firstCommaIndex);
						string startTimeString = line.Substring(firstCommaIndex + 1);
						// Only the first comma splits the line, so "A,1,25" gives phoneme A and
						// start time 1.25.
						float startTime = float.Parse(startTimeString.Replace(',', '.'), CultureInfo.InvariantCulture);
						
						animator.SetTrigger(phoneme.ToUpper());

						// Polled every timeBetweenPhonemeCheck seconds rather than every frame, and
						// given up when the audio stops before that time.
						while (audio.isPlaying && audio.time < startTime) 
						{
							yield return new WaitForSeconds(timeBetweenPhonemeCheck);
						}

						animator.ResetTrigger(phoneme.ToUpper());
					}
					yield return new WaitForSeconds(0.1f);
				}
				StopTalking();	
			}
			else
			{
				//Default talking
				StartDefaultTalking();
				while(audio.isPlaying)
				{
					yield return new WaitForSeconds(0.01f);
				}

				StopTalking();	
			}
		
			yield return new WaitForSeconds(0.01f);
		}
		public void HideMouth()
		{
			if(spriteRenderer == null) return;
			spriteRenderer.enabled = false;
		}
		public void ShowMouth()
		{
			if(spriteRenderer == null) return;

			spriteRenderer.enabled = true;
		}	
		
	}
}
