// Stand-in for Unity's Transform and RectTransform: hierarchy, position and scale (no rotation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentRaw;
		internal List<Transform> children = new List<Transform>();
		Vector3 _localPosition;
		Vector3 _localScale = new Vector3(1, 1, 1);

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		internal Vector3 lossyScale
		{
			get { return parentRaw is null ? _localScale : Mul(parentRaw.lossyScale, _localScale); }
		}

		/// <summary>World position: the parent's position plus the local position scaled by the parent.</summary>
		public Vector3 position
		{
			get
			{
				if (parentRaw is null) return _localPosition;
				return parentRaw.position + Mul(parentRaw.lossyScale, _localPosition);
			}
			set
			{
				if (parentRaw is null) { _localPosition = value; return; }
				_localPosition = Div(value - parentRaw.position, parentRaw.lossyScale);
			}
		}

		public Transform parent { get { return parentRaw; } set { SetParent(value); } }

		/// <summary>Keeps the world position and scale unless told otherwise.</summary>
		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			Vector3 wp = position, ws = lossyScale;
			Link(parent);
			if (worldPositionStays)
			{
				position = wp;
				_localScale = parent is null ? ws : Div(ws, parent.lossyScale);
			}
			Engine.RefreshTree(go);
		}

		internal void Link(Transform parent)
		{
			if (!(parentRaw is null)) parentRaw.children.Remove(this);
			parentRaw = parent;
			if (!(parent is null)) parent.children.Add(this);
		}

		/// <summary>A child by name, or a path of names separated by '/'.</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform hit = null;
				foreach (Transform c in t.children)
					if (c.go.name == part) { hit = c; break; }
				if (hit is null) return null;
				t = hit;
			}
			return t;
		}

		public void Translate(Vector3 translation)
		{
			position += translation;
		}

		/// <summary>Swaps this transform for one of another type (AddComponent of a RectTransform).</summary>
		internal Transform ReplaceWith(Type type)
		{
			var t = (Transform)Activator.CreateInstance(type, true);
			t.go = go;
			t._localPosition = _localPosition;
			t._localScale = _localScale;
			t.parentRaw = parentRaw;
			if (!(parentRaw is null)) parentRaw.children[parentRaw.children.IndexOf(this)] = t;
			t.children = children;
			foreach (Transform c in children) c.parentRaw = t;
			go.comps[0] = t;
			destroyed = true;
			return t;
		}

		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 offsetMin { get; set; }
	}
}
