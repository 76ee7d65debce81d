// Stand-ins for Unity's UnityAction and UnityEvent: listeners called by Invoke in the order added.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>
	/// Listeners added at run time are kept outside the event's fields, so a copy made by
	/// Instantiate starts without them, as in Unity.
	/// </summary>
	[Serializable]
	public class UnityEvent
	{
		static readonly ConditionalWeakTable<UnityEvent, List<UnityAction>> table = new ConditionalWeakTable<UnityEvent, List<UnityAction>>();

		List<UnityAction> calls { get { return table.GetOrCreateValue(this); } }

		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
	}

	[Serializable]
	public abstract class UnityEvent<T0>
	{
		static readonly ConditionalWeakTable<UnityEvent<T0>, List<UnityAction<T0>>> table = new ConditionalWeakTable<UnityEvent<T0>, List<UnityAction<T0>>>();

		List<UnityAction<T0>> calls { get { return table.GetOrCreateValue(this); } }

		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
	}
}
