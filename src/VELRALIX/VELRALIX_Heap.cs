using System;
using System.Collections.Generic;

namespace VELRALIX
{
	/// <summary>
	/// The A* open set. RemoveFirst takes the lowest item at removal time, so costs lowered while
	/// an item waits in the set are honoured.
	/// </summary>
	public class VELRALIX_Heap<T> where T : IComparable<T>
	{
		List<T> items;

		public VELRALIX_Heap(int maxHeapSize)
		{
			items = new List<T>(maxHeapSize);
		}

		public int Count
		{
			get { return items.Count; }
		}

		public void Add(T item)
		{
			items.Add(item);
		}

		public bool Contains(T item)
		{
			return items.Contains(item);
		}

		public T RemoveFirst()
		{
			int first = 0;
			for(int i = 1; i < items.Count; i++)
			{
				if(items[i].CompareTo(items[first]) < 0)
				{
					first = i;
				}
			}
			T item = items[first];
			items.RemoveAt(first);
			return item;
		}
	}
}
