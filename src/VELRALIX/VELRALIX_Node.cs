/*
 * One cell of the A* grid. Grid sets its walkability, world centre and indices when it builds, and
 * VELRALIX_Heap orders cells by CompareTo. The gCost, hCost and parent fields start at 0, 0 and
 * null, and nothing here sets them.
 */
using UnityEngine;
using System;

namespace VELRALIX
{
	/// <summary>
	/// One cell of the A* grid. Ordered by fCost, then hCost, for VELRALIX_Heap.
	/// </summary>
	public class VELRALIX_Node : IComparable<VELRALIX_Node>
	{
		public bool walkable;
		public Vector2 worldPosition;
		public int gridX;
		public int gridY;
		public int gCost;
		public int hCost;
		public VELRALIX_Node parent;

		public VELRALIX_Node(bool _walkable, Vector2 _worldPosition, int _gridX, int _gridY)
		{
			walkable = _walkable;
			worldPosition = _worldPosition;
			gridX = _gridX;
			gridY = _gridY;
		}

		public int fCost
		{
			get { return gCost + hCost; }
		}

		/// <summary>
		/// Lower fCost sorts first, and hCost breaks a tie. Example: fCosts 30 and 30 with hCosts
		/// 10 and 14 make this node the smaller one.
		/// </summary>
		public int CompareTo(VELRALIX_Node other)
		{
			int compare = fCost.CompareTo(other.fCost);
			if(compare == 0)
			{
				compare = hCost.CompareTo(other.hCost);
			}
			return compare;
		}
	}
}
