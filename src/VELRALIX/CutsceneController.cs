/*
 * Singleton MonoBehaviour that hosts coroutines for objects that cannot start their own, such as
 * CutSceneAction, whose serialized subclasses run one step of a cutscene between a start and end
 * delay and mark started and ended as they go.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Extensions;
using Vexe.Runtime.Types;


namespace VELRALIX
{
	public class CutsceneController : BaseBehaviour
	{
		private static CutsceneController _ii = null;
		public static CutsceneController ii
		{ 
			get
			{
				if(_ii==null)
				{
					_ii = (CutsceneController) FindObjectOfType(typeof(CutsceneController));
				}
				return _ii;
			} 
		}

		/// <summary>
		/// Starts the coroutine without waiting, so callers continue at once.
		/// </summary>
		public void StartChildCoroutine(IEnumerator coroutineMethod)
		{
			StartCoroutine(coroutineMethod);
		}

		/// <summary>
		/// Yielding on this waits until coroutineMethod has finished.
		/// </summary>
		public IEnumerator iStartChildCoroutine(IEnumerator coroutineMethod)
		{
			yield return StartCoroutine(coroutineMethod);
		}	
		
		/// <summary>
		/// The second coroutine starts only after the first completes.
		/// </summary>
		public IEnumerator StartChainedCoroutine(IEnumerator coroutineMethod1, IEnumerator coroutineMethod2)
		{
			yield return StartCoroutine(coroutineMethod1);
			yield return StartCoroutine(coroutineMethod2);
		}
	}
	//-----------------------------------------------------------------
	// CutSceneAction
	//-----------------------------------------------------------------	
	[Serializable]
	public abstract class CutSceneAction
	{
		[Hide]
		public bool started;
		[Hide]
		public bool ended;

		/// <summary>
		/// The inspector slider limits both delays to 0 to 10 seconds.
		/// </summary>
		[Show, fSlider(0f, 10f), Category("Delay")]
		public float startDelay;
		[Show, fSlider(0f, 10f), Category("Delay")]
		public float endDelay;
		public abstract IEnumerator IBegin();
		public abstract IEnumerator IEnd();
	}
	//-----------------------------------------------------------------
	// CutSceneEventAction
	//-----------------------------------------------------------------
	/// <summary>
	/// Waits its start delay, runs one GameEvent to its end, then waits its end delay.
	/// </summary>
	[Serializable]
	public class CutSceneEventAction : CutSceneAction
	{
		public GameEvent gameEvent;

		public override IEnumerator IBegin()
		{
			yield return new WaitForSeconds(startDelay);
			started = true;
			// Started on the controller, since this class is not a MonoBehaviour; IEnd runs only
			// after the event finishes.
			yield return CutsceneController.ii.StartCoroutine(gameEvent.IExecute());
			yield return CutsceneController.ii.StartCoroutine(IEnd());
		}

		public override IEnumerator IEnd()
		{
			yield return new WaitForSeconds(endDelay);
			ended = true;
		}
	}
}
