// Stand-in for Unity's Component, Behaviour and MonoBehaviour: lifecycle state and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started, live;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		/// <summary>
		/// Setting name on a component here changes no name this getter reads; in Unity it renames
		/// the GameObject.
		/// </summary>
		public override string name { get { return go.name; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		/// <summary>Setting it calls OnEnable/OnDisable when the object is active.</summary>
		public bool enabled { get { return _enabled; } set { SetEnabled(value); } }
		public bool isActiveAndEnabled { get { return live; } }

		internal void SetEnabled(bool value)
		{
			if (_enabled == value) return;
			_enabled = value;
			if (!(go is null)) Engine.Refresh(this);
		}
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine at once up to its first yield; the engine resumes it.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this, routine = routine };
			co.stack.Push(routine);
			Engine.routines.Add(co);
			Engine.Step(co);
			return co;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine co in Engine.routines)
				if (ReferenceEquals(co.owner, this) && co.routine == routine) co.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in Engine.routines)
				if (ReferenceEquals(co.owner, this)) co.done = true;
		}

		public static void print(object message) { Debug.Log(message); }
	}

	/// <summary>A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested).</summary>
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double resumeAt;
		internal int yieldFrame;
		internal bool lateYield, done, running;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }
}
