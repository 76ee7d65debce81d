// Stand-in for the Vexe framework's SerializableDictionary: a plain Dictionary that the inspector
// would show and Unity would serialize.
using System;
using System.Collections.Generic;

namespace Vexe.Runtime.Types
{
	[Serializable]
	public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
	{
		/// <summary>
		/// The entries as a list, in insertion order while nothing has been removed.
		/// </summary>
		public KVPList<TKey, TValue> ToKVPList()
		{
			return new KVPList<TKey, TValue>(this);
		}
	}

	public class KVPList<TKey, TValue> : List<KeyValuePair<TKey, TValue>>
	{
		public KVPList(IEnumerable<KeyValuePair<TKey, TValue>> entries) : base(entries) { }

		public TValue GetValueAt(int index)
		{
			return this[index].Value;
		}
	}
}
