using System;
using Vexe.Runtime.Types;

namespace VELRALIX
{
	/// <summary>
	/// Named values of a quest, an object, a datalog or the settings. The label is what the
	/// inspector shows.
	/// </summary>
	[Serializable]
	public class DataContainer : SerializableDictionary<string, GameData>
	{
		public string label;

		public DataContainer()
		{
		}

		public DataContainer(string label)
		{
			this.label = label;
		}
	}
}
