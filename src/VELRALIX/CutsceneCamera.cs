using UnityEngine;
using System.Collections;
using Vexe.Runtime.Types;

namespace VELRALIX
{
	/// <summary>
	/// The camera cutscenes, readers and dialogues look through. Enabled, it shows the view instead
	/// of the main camera for one owner at a time.
	/// </summary>
	public class CutsceneCamera : BaseBehaviour
	{
		private static CutsceneCamera _ii = null;
		public static CutsceneCamera ii
		{
			get
			{
				if(_ii==null)
				{
					_ii = (CutsceneCamera) FindObjectOfType(typeof(CutsceneCamera));
				}
				return _ii;
			}
		}

		/// <summary>
		/// The overlay shown over a cutscene or a zoomed examination.
		/// </summary>
		public Behaviour CutscenesOverlay;

		/// <summary>
		/// True while a zoom runs. Clearing it stops the zoom.
		/// </summary>
		public bool ZOOMING_TO;

		/// <summary>
		/// Whoever enabled the camera last. Only the same owner disables it.
		/// </summary>
		public Object owner;

		public Camera cam
		{
			get { return GetComponent<Camera>(); }
		}

		public void SetOwner(Actions action)
		{
			owner = action;
		}

		/// <summary>
		/// Takes over the view for the owner.
		/// </summary>
		public void Enable(Object _owner)
		{
			owner = _owner;
			cam.enabled = true;
		}

		/// <summary>
		/// Gives the view back to the main camera, if the caller is the owner.
		/// </summary>
		public void Disable(Object _owner)
		{
			if(owner != _owner)
				return;
			owner = null;
			cam.enabled = false;
		}

		/// <summary>
		/// Same position and size as the main camera.
		/// </summary>
		public void AlignWithMainCamera()
		{
			transform.position = Camera.main.transform.position;
			cam.orthographicSize = Camera.main.orthographicSize;
		}

		/// <summary>
		/// Changes the size by speed per second (positive zooms in) for time seconds, or until ZOOMING_TO is cleared.
		/// </summary>
		public IEnumerator Zoom(float speed, float time)
		{
			ZOOMING_TO = true;
			for(float t = 0; ZOOMING_TO && t < time; t += Time.deltaTime)
			{
				cam.orthographicSize -= speed * Time.deltaTime;
				yield return null;
			}
			ZOOMING_TO = false;
		}

		/// <summary>
		/// Zooms until ZOOMING_TO is cleared.
		/// </summary>
		public IEnumerator Zoom(float speed)
		{
			return Zoom(speed, float.MaxValue);
		}
	}
}
