using UnityEngine;
using System;
using System.Collections.Generic;

namespace VELRALIX
{
	/// <summary>
	/// The A* grid of a room's walkable area: nodes of nodeSize laid over the PolygonCollider2D on
	/// this object, walkable where the polygon holds the node's centre. Built on first use and
	/// again when the area has moved.
	/// </summary>
	public class Grid : MonoBehaviour
	{
		public float nodeSize = 0.25f;
		/// <summary>
		/// The last path found by WalkableArea.FindPath, start node excluded.
		/// </summary>
		public List<VELRALIX_Node> path;

		VELRALIX_Node[,] nodes;
		int sizeX, sizeY;
		Vector2 origin;
		Vector3 builtAt;

		public int MaxSize
		{
			get
			{
				Build();
				return sizeX * sizeY;
			}
		}

		void Build()
		{
			if(nodes != null && builtAt == transform.position)
			{
				return;
			}
			builtAt = transform.position;
			PolygonCollider2D polygon = GetComponent<PolygonCollider2D>();
			Vector3 scale = transform.localScale;
			Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
			Vector2 max = new Vector2(float.MinValue, float.MinValue);
			foreach(Vector2 p in polygon.points)
			{
				Vector2 w = new Vector2(builtAt.x + p.x * scale.x, builtAt.y + p.y * scale.y);
				min = new Vector2(Math.Min(min.x, w.x), Math.Min(min.y, w.y));
				max = new Vector2(Math.Max(max.x, w.x), Math.Max(max.y, w.y));
			}
			origin = min;
			sizeX = Math.Max(1, (int)Math.Ceiling((max.x - min.x) / nodeSize));
			sizeY = Math.Max(1, (int)Math.Ceiling((max.y - min.y) / nodeSize));
			nodes = new VELRALIX_Node[sizeX, sizeY];
			for(int x = 0; x < sizeX; x++)
			{
				for(int y = 0; y < sizeY; y++)
				{
					Vector2 world = origin + new Vector2((x + 0.5f) * nodeSize, (y + 0.5f) * nodeSize);
					nodes[x, y] = new VELRALIX_Node(polygon.OverlapPoint(world), world, x, y);
				}
			}
		}

		/// <summary>
		/// The node holding the point; points outside the grid give the nearest edge node.
		/// </summary>
		public VELRALIX_Node GetNodeFromWorldPoint(Vector2 point)
		{
			Build();
			int x = (int)Math.Floor((point.x - origin.x) / nodeSize);
			int y = (int)Math.Floor((point.y - origin.y) / nodeSize);
			return nodes[Math.Min(Math.Max(x, 0), sizeX - 1), Math.Min(Math.Max(y, 0), sizeY - 1)];
		}

		/// <summary>
		/// The up to eight nodes around the given one, which comes from GetNodeFromWorldPoint, so the
		/// grid is built already.
		/// </summary>
		public List<VELRALIX_Node> GetNeighBours(VELRALIX_Node node)
		{
			List<VELRALIX_Node> neighbours = new List<VELRALIX_Node>();
			for(int x = node.gridX - 1; x <= node.gridX + 1; x++)
			{
				for(int y = node.gridY - 1; y <= node.gridY + 1; y++)
				{
					if((x != node.gridX || y != node.gridY) && x >= 0 && x < sizeX && y >= 0 && y < sizeY)
					{
						neighbours.Add(nodes[x, y]);
					}
				}
			}
			return neighbours;
		}
	}
}
