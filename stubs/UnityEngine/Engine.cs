// Stand-in for Unity's player loop (Engine is not Unity API), plus Time and Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Runs the scene: Frame advances one frame, Clear empties the scene for a fresh start.</summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static int frame;
		internal static bool playing, endPhase;
		static double time;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>One frame: Time, Input, Starts, Updates, coroutines, LateUpdates, end-of-frame coroutines.</summary>
		public static void Frame(float deltaTime)
		{
			playing = true;
			frame++;
			time += deltaTime;
			Time.time = (float)time;
			Time.deltaTime = deltaTime;
			Input.NextFrame();
			foreach (Component c in Live())
				if (c.live && !c.started)
				{
					c.started = true;
					if (Call(c, "Start") is IEnumerator e && c is MonoBehaviour m) m.StartCoroutine(e);
				}
			foreach (Component c in Live())
				if (c.live && c.started) Call(c, "Update");
			Resume(co => co.wait is WaitForEndOfFrame ? false : co.wait is WaitForSeconds
				? co.yieldFrame < frame && time >= co.resumeAt
				: co.wait is Coroutine w ? w.done : co.yieldFrame < frame);
			foreach (Component c in Live())
				if (c.live && c.started) Call(c, "LateUpdate");
			endPhase = true;
			Resume(co => co.wait is WaitForEndOfFrame && (co.yieldFrame < frame || !co.lateYield));
			endPhase = false;
		}

		/// <summary>Destroys every object and resets Time, Input and the coroutines.</summary>
		public static void Clear()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parentRaw is null) Object.Destroy(go);
			objects.Clear();
			routines.Clear();
			frame = 0;
			time = 0;
			Time.time = Time.deltaTime = 0;
			playing = false;
			Input.Reset();
		}

		static List<Component> Live()
		{
			var l = new List<Component>();
			foreach (GameObject go in objects) l.AddRange(go.comps);
			return l;
		}

		static void Resume(Predicate<Coroutine> ready)
		{
			foreach (Coroutine co in routines.ToArray())
				if (!co.done && ready(co)) Step(co);
			routines.RemoveAll(co => co.done);
		}

		/// <summary>Runs a coroutine to its next yield; yielded enumerators run nested, ended coroutines
		/// yielded go on at once, and a coroutine that ends wakes those that wait for it.</summary>
		internal static void Step(Coroutine co)
		{
			if (co.running || co.done) return;
			co.running = true;
			try
			{
				while (true)
				{
					IEnumerator top = co.stack.Peek();
					bool moved;
					try { moved = top.MoveNext(); }
					catch (Exception e) { Debug.LogError(e); moved = false; co.stack.Clear(); }
					if (co.done) return;
					if (!moved)
					{
						if (co.stack.Count > 0) co.stack.Pop();
						if (co.stack.Count > 0) continue;
						co.done = true;
						foreach (Coroutine w in routines.ToArray())
							if (w.wait == co) Step(w);
						return;
					}
					object y = top.Current;
					if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
					if (y is Coroutine c && c.done) continue;
					co.wait = y;
					co.yieldFrame = frame;
					co.lateYield = endPhase;
					if (y is WaitForSeconds s) co.resumeAt = time + s.seconds;
					return;
				}
			}
			finally { co.running = false; }
		}

		/// <summary>Awake the first time the object is active, then OnEnable/OnDisable as it goes live or not.</summary>
		internal static void Refresh(Component c)
		{
			if (c.destroyed) return;
			bool act = c.go.activeInHierarchy;
			if (act && !c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake");
				if (c.destroyed) return;
				act = c.go.activeInHierarchy;
			}
			bool live = act && (!(c is Behaviour b) || b.enabled);
			if (live != c.live)
			{
				c.live = live;
				Call(c, live ? "OnEnable" : "OnDisable");
			}
			if (!act && c is MonoBehaviour m) m.StopAllCoroutines();
		}

		internal static void RefreshTree(GameObject go)
		{
			foreach (Component c in go.comps.ToArray()) Refresh(c);
			foreach (Transform t in go.transform.children.ToArray()) RefreshTree(t.go);
		}

		internal static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.comps.ToArray()) DestroyComponent(c);
			foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.go);
			go.transform.Link(null);
			go.destroyed = true;
			objects.Remove(go);
		}

		internal static void DestroyComponent(Component c)
		{
			if (c.live)
			{
				c.live = false;
				Call(c, "OnDisable");
			}
			if (c is MonoBehaviour m) m.StopAllCoroutines();
			if (c.awoken) Call(c, "OnDestroy");
			c.destroyed = true;
		}

		/// <summary>Calls a parameterless method found by name (private and inherited too); an exception
		/// is logged and ends only this call.</summary>
		internal static object Call(Component c, string name)
		{
			Type type = c.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo mi))
			{
				for (Type t = type; mi is null && t != typeof(Component); t = t.BaseType)
					mi = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[(type, name)] = mi;
			}
			if (mi is null) return null;
			try { return mi.Invoke(c, null); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
		}

		/// <summary>A [Serializable] class of the game (not System's, not a Unity object or a delegate).</summary>
		internal static bool Ours(Type t)
		{
			return t.IsSerializable && !(t.Namespace ?? "").StartsWith("System") && !typeof(Object).IsAssignableFrom(t)
				&& !typeof(Delegate).IsAssignableFrom(t);
		}

		/// <summary>Gives null public/[SerializeField] strings, lists, arrays and serializable classes an
		/// empty value, as Unity leaves a component loaded from a scene.</summary>
		internal static void Fill(object o, int depth, HashSet<Type> path)
		{
			path.Add(o.GetType());
			for (Type t = o.GetType(); t != typeof(object) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						|| !(f.GetValue(o) is null)) continue;
					Type ft = f.FieldType;
					object v = null;
					if (ft == typeof(string)) v = "";
					else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
					else if (depth < 7 && ft.IsClass && !ft.IsAbstract && !path.Contains(ft) && Ours(ft) && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
					{
						v = Activator.CreateInstance(ft, true);
						Fill(v, depth + 1, path);
					}
					if (v != null) f.SetValue(o, v);
				}
			path.Remove(o.GetType());
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Application
	{
		/// <summary>A folder under the system temp dir, created on demand.</summary>
		public static string persistentDataPath
		{
			get { return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "VELRALIX")).FullName; }
		}

		/// <summary>True once Engine.Frame has run, until Engine.Clear.</summary>
		public static bool isPlaying { get { return Engine.playing; } }
	}
}
