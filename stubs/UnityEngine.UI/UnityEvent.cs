// Stand-ins for Unity's UnityAction and UnityEvent: listeners called by Invoke in the order added.
using System;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>
	/// The listeners are one delegate, so a copy made by Instantiate starts with the original's
	/// listeners and keeps its own from then on.
	/// </summary>
	[Serializable]
	public class UnityEvent
	{
		UnityAction calls;

		public void AddListener(UnityAction call) { calls += call; }
		public void RemoveListener(UnityAction call) { calls -= call; }
		public void RemoveAllListeners() { calls = null; }
		public void Invoke() { if (calls != null) calls(); }
	}

	[Serializable]
	public abstract class UnityEvent<T0>
	{
		UnityAction<T0> calls;

		public void AddListener(UnityAction<T0> call) { calls += call; }
		public void RemoveListener(UnityAction<T0> call) { calls -= call; }
		public void RemoveAllListeners() { calls = null; }
		public void Invoke(T0 arg0) { if (calls != null) calls(arg0); }
	}
}
