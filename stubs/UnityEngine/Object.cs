// Stand-in for Unity's Object: names, null semantics after Destroy, Find, Instantiate, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Makes destroyed objects compare equal to null, destroys objects at once, and clones
	/// hierarchies, using one map from originals to copies so references inside the copy are
	/// redirected.
	/// </summary>
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return o is null || o.destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>The first component of the type on an active object, in creation order.</summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.comps)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		/// <summary>Destroys at once: OnDisable/OnDestroy run, coroutines stop, the object reads as null.</summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			// Unity defers destruction until the end of the frame, while here later code in the
			// same frame already sees null; a Transform passed here is also ignored silently,
			// where Unity logs an error.
			if (obj is GameObject go) Engine.DestroyTree(go);
			else if (obj is Component c && !(c is Transform))
			{
				Engine.DestroyComponent(c);
				c.go.comps.Remove(c);
			}
			else if (!(obj is Component)) obj.destroyed = true;
		}

		/// <summary>Copies a GameObject (or a component's GameObject) with its children and components;
		/// references into the copied hierarchy point to the copies.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject src = original is Component oc ? oc.go : original as GameObject;
			if (src is null) return (Object)original.MemberwiseClone();
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, null, map);
			foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
			{
				if (!(kv.Key is Component from)) continue;
				var to = (Component)kv.Value;
				// Every field is copied here, including private non-serialized ones, unlike Unity,
				// which copies only serialized fields and leaves the rest as the new instance's
				// constructor sets them.
				for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(to, CopyValue(f.GetValue(from), map));
				if (from is Behaviour b) ((Behaviour)to).SetEnabled(b.enabled);
			}
			root.name = src.name + "(Clone)";
			root.transform.position = src.transform.position;
			Engine.RefreshTree(root);
			return original is Component ? (Object)map[original] : root;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, src.transform.GetType());
			go.layer = src.layer;
			go.tag = src.tag;
			go.active = src.active;
			Transform tr = go.transform;
			tr.Link(parent);
			tr.localPosition = src.transform.localPosition;
			tr.localScale = src.transform.localScale;
			map[src] = go;
			map[src.transform] = tr;
			foreach (Component c in src.comps)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = go;
				go.comps.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children)
				CloneTree(child.go, tr, map);
			return go;
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v is null) return null;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			Type t = v.GetType();
			if (t.IsValueType || v is string || v is Delegate) return v;
			if (map.TryGetValue(v, out object done)) return done;
			if (v is Array a)
			{
				var b = (Array)a.Clone();
				map[v] = b;
				for (int i = 0; i < a.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map), i);
				return b;
			}
			if (v is IList l && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (object e in l) nl.Add(CopyValue(e, map));
				return nl;
			}
			if (v is IDictionary d && t.GetConstructor(Type.EmptyTypes) != null)
			{
				var nd = (IDictionary)Activator.CreateInstance(t);
				map[v] = nd;
				foreach (DictionaryEntry e in d) nd[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
				return nd;
			}
			if (!Engine.Ours(t)) return v;
			object n = RuntimeHelpers.GetUninitializedObject(t);
			map[v] = n;
			for (; t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(n, CopyValue(f.GetValue(v), map));
			return n;
		}
	}

	/// <summary>Marks a private field as serialized (AddComponent gives it an empty value).</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
