// Stand-in for Unity's 2D physics queries: colliders, raycasts against boxes, layer masks.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Colliders take their world bounds from the transform's position and lossy scale, and Raycast
	/// tests a ray against those bounds with a slab test, keeping the nearest hit.
	/// </summary>
	public class Collider2D : Behaviour
	{
		public Vector2 offset;

		/// <summary>World-space bounds; a plain collider is a point at its position.</summary>
		public virtual Bounds bounds { get { return new Bounds(Center(), new Vector3(0, 0, 0)); } }

		public virtual bool OverlapPoint(Vector2 point)
		{
			Bounds b = bounds;
			Vector3 c = b.center, s = b.size;
			return Math.Abs(point.x - c.x) <= s.x / 2 && Math.Abs(point.y - c.y) <= s.y / 2;
		}

		internal Vector3 Center()
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			return new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, p.z);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(Center(), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
			}
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];

		Vector2 World(int i)
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			return new Vector2(p.x + (points[i].x + offset.x) * s.x, p.y + (points[i].y + offset.y) * s.y);
		}

		public override Bounds bounds
		{
			get
			{
				if (points.Length == 0) return base.bounds;
				float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
				for (int i = 0; i < points.Length; i++)
				{
					Vector2 w = World(i);
					x0 = Math.Min(x0, w.x); x1 = Math.Max(x1, w.x);
					y0 = Math.Min(y0, w.y); y1 = Math.Max(y1, w.y);
				}
				return new Bounds(new Vector3((x0 + x1) / 2, (y0 + y1) / 2, transform.position.z), new Vector3(x1 - x0, y1 - y0, 0));
			}
		}

		/// <summary>Point in polygon (even-odd rule) in world space.</summary>
		public override bool OverlapPoint(Vector2 point)
		{
			bool inside = false;
			for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
			{
				Vector2 a = World(i), b = World(j);
				if ((a.y > point.y) != (b.y > point.y) && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
					inside = !inside;
			}
			return inside;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public float distance;

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider; }
	}

	public static class Physics2D
	{
		/// <summary>The nearest enabled BoxCollider2D of an active object in the mask hit by the ray
		/// (a zero direction hits the boxes holding the origin).</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
		{
			// The default mask of -1 includes every layer, whereas Unity's default leaves out the
			// Ignore Raycast layer.
			var best = new RaycastHit2D { distance = float.PositiveInfinity };
			float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				// Only box colliders are tested here, while Unity's raycast also hits polygon and
				// other collider shapes.
				foreach (BoxCollider2D box in go.GetComponents<BoxCollider2D>())
				{
					if (!box.enabled) continue;
					Bounds b = box.bounds;
					Vector3 c = b.center, s = b.size;
					float t;
					if (len == 0) t = box.OverlapPoint(origin) ? 0 : float.NaN;
					else t = Enter(origin.x, direction.x / len, c.x - s.x / 2, c.x + s.x / 2, origin.y, direction.y / len, c.y - s.y / 2, c.y + s.y / 2);
					if (t <= distance && t < best.distance)
					{
						best.collider = box;
						best.distance = t;
					}
				}
			}
			if (!best.collider) best.distance = 0;
			return best;
		}

		/// <summary>Slab test: the distance at which the ray enters the box, 0 from inside, NaN if missed.</summary>
		static float Enter(float ox, float dx, float x0, float x1, float oy, float dy, float y0, float y1)
		{
			float tmin = 0, tmax = float.PositiveInfinity;
			if (!Slab(ox, dx, x0, x1, ref tmin, ref tmax) || !Slab(oy, dy, y0, y1, ref tmin, ref tmax)) return float.NaN;
			return tmin;
		}

		static bool Slab(float o, float d, float lo, float hi, ref float tmin, ref float tmax)
		{
			if (d == 0) return o >= lo && o <= hi;
			float a = (lo - o) / d, b = (hi - o) / d;
			tmin = Math.Max(tmin, Math.Min(a, b));
			tmax = Math.Min(tmax, Math.Max(a, b));
			return tmin <= tmax;
		}
	}

	[Serializable]
	public struct LayerMask
	{
		int m_Mask;

		public int value { get { return m_Mask; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int value) { return new LayerMask { m_Mask = value }; }
	}
}
