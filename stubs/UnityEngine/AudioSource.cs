// Stand-in for Unity's AudioSource: nothing is heard; a clip plays for its length in game time.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;

		float vol = 1f;
		bool playing;
		float startedAt;
		float oneShotEnd = -1f;

		/// <summary>
		/// Kept within [0, 1].
		/// </summary>
		public float volume
		{
			get { return vol; }
			set { vol = Mathf.Clamp01(value); }
		}

		/// <summary>
		/// True while clip has not run its length since Play (always, if looping), or a one shot
		/// has not.
		/// </summary>
		public bool isPlaying
		{
			get
			{
				return Time.time < oneShotEnd
					|| (playing && clip != null && (loop || Time.time - startedAt < clip.length));
			}
		}

		/// <summary>
		/// Seconds into clip; 0 when stopped or at its end.
		/// </summary>
		public float time
		{
			get
			{
				if (!playing || clip == null) return 0f;
				float t = Time.time - startedAt;
				if (loop && clip.length > 0f) return t % clip.length;
				return t < clip.length ? t : 0f;
			}
		}

		public void Play()
		{
			playing = true;
			startedAt = Time.time;
		}

		public void Stop()
		{
			playing = false;
			oneShotEnd = -1f;
		}

		/// <summary>
		/// Plays the given clip once, apart from clip, loop and time.
		/// </summary>
		public void PlayOneShot(AudioClip shot)
		{
			if (shot != null && Time.time + shot.length > oneShotEnd) oneShotEnd = Time.time + shot.length;
		}
	}
}
