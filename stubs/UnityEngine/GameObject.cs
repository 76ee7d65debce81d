// Stand-in for Unity's GameObject: components, activation, tags and layers.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps an object's components in a list whose first entry is its transform, and passes
	/// activation changes through Engine to every component in the subtree.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool active = true;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, typeof(Transform)) { }

		internal GameObject(string name, Type transformType)
		{
			this.name = name;
			var t = (Transform)Activator.CreateInstance(transformType, true);
			t.go = this;
			comps.Add(t);
			Engine.objects.Add(this);
		}

		/// <summary>The first component is always the Transform (or RectTransform).</summary>
		public Transform transform { get { return (Transform)comps[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy
		{
			get
			{
				Transform p = transform.parentRaw;
				return active && !destroyed && (p is null || p.go.activeInHierarchy);
			}
		}

		/// <summary>Runs Awake/OnEnable or OnDisable on the components of this object and its children.</summary>
		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Adds required components first, fills null serialized fields, then Awake and OnEnable.</summary>
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
				return type.IsInstanceOfType(transform) ? transform : transform.ReplaceWith(type);
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) is null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			Engine.Fill(c, 0, new HashSet<Type>());
			comps.Add(c);
			Engine.Refresh(c);
			return c;
		}

		Component GetComponent(Type type)
		{
			foreach (Component c in comps)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in comps)
				if (c is T t) return t;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var l = new List<T>();
			foreach (Component c in comps)
				if (c is T t) l.Add(t);
			return l.ToArray();
		}

		/// <summary>This object first, then its children depth-first (inactive ones only when asked).</summary>
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var l = new List<T>();
			Collect(l, includeInactive);
			return l.ToArray();
		}

		void Collect<T>(List<T> l, bool includeInactive)
		{
			// Components on this object are collected even when it is inactive, unlike Unity,
			// which skips inactive objects unless includeInactive is set.
			l.AddRange(GetComponents<T>());
			foreach (Transform child in transform.children)
				if (includeInactive || child.go.active) child.go.Collect(l, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; !(t is null); t = t.parentRaw)
			{
				T c = t.go.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		/// <summary>The first active object with the tag, or null.</summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// An undefined tag just gives null here, unlike Unity, which throws.
			foreach (GameObject go in Engine.objects)
				if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
	}
}
