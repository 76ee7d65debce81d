using UnityEngine;
using System.Collections;
using Vexe.Runtime.Types;

namespace VELRALIX
{
	/// <summary>
	/// Full-screen fades. The overlay's alpha moves by speed per second, so a speed of 5 takes 0.2 s.
	/// </summary>
	public class CameraEffects : BaseBehaviour
	{
		private static CameraEffects _ii = null;
		public static CameraEffects ii
		{
			get
			{
				if(_ii==null)
				{
					_ii = (CameraEffects) FindObjectOfType(typeof(CameraEffects));
				}
				return _ii;
			}
		}

		/// <summary>
		/// The full-screen overlay, transparent at alpha 0 and opaque at 1.
		/// </summary>
		public CanvasGroup overlay;

		/// <summary>
		/// Fades the overlay to opaque.
		/// </summary>
		public IEnumerator IFadeOut(float speed)
		{
			return IFade(1, speed);
		}

		/// <summary>
		/// Fades the overlay to transparent.
		/// </summary>
		public IEnumerator IFadeIn(float speed)
		{
			return IFade(0, speed);
		}

		private IEnumerator IFade(float target, float speed)
		{
			while(overlay.alpha != target)
			{
				float step = speed * Time.deltaTime;
				overlay.alpha = target > overlay.alpha ? System.Math.Min(target, overlay.alpha + step) : System.Math.Max(target, overlay.alpha - step);
				yield return null;
			}
		}
	}
}
