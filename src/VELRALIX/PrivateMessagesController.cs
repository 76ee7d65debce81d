using UnityEngine;
using Vexe.Runtime.Types;

namespace VELRALIX
{
	/// <summary>
	/// Holds the private messages of the messages file and delivers them.
	/// </summary>
	public class PrivateMessagesController : BaseBehaviour
	{
		private static PrivateMessagesController _ii = null;
		public static PrivateMessagesController ii
		{
			get
			{
				if(_ii==null)
				{
					_ii = (PrivateMessagesController) FindObjectOfType(typeof(PrivateMessagesController));
				}
				return _ii;
			}
		}

		/// <summary>
		/// Entries by ID, each with Username, Body and optional Events.
		/// </summary>
		public SerializableDictionary<string, DataContainer> messages = new SerializableDictionary<string, DataContainer>();

		/// <summary>
		/// Reads the messages file.
		/// </summary>
		private void Start()
		{
			DataContainer pm = null;
			PCParser.ParseDataFile(Paths.ResourcesPath + Paths.MessagesPath,
				(header) => { pm = new DataContainer(header); },
				() => { },
				() => { messages[pm.label] = pm; },
				(key, value) => { pm[key] = value; });
		}

		/// <summary>
		/// Posts OnPMReceived and, unless the mode is NOTIFYONLY, opens the PM screen. An unknown ID only logs an error.
		/// </summary>
		public void ReceivePM(string ID, string mode)
		{
			DataContainer pm;
			if(!messages.TryGetValue(ID, out pm))
			{
				Debug.LogError("PM Not found, ID: " + ID);
				return;
			}
			mode = mode.ToUpper();
			string username = pm["Username"].ToString();
			string body = pm["Body"].ToString().Replace("\\n", "\n");
			Message.Post(new OnPMReceived(ID, username, body, mode));
			if(mode != "NOTIFYONLY")
				PrivateMessagesGUI.ii.Open(username, body);
		}

		/// <summary>
		/// The entry's follow-up script line, or null.
		/// </summary>
		public string GetPMEvent(string ID)
		{
			DataContainer pm;
			if(messages.TryGetValue(ID, out pm) && pm.ContainsKey("Events"))
				return pm["Events"].ToString();
			return null;
		}
	}

	/// <summary>
	/// PM Received Event.
	/// </summary>
	public struct OnPMReceived
	{
		public string ID;
		public string Username;
		public string Body;
		// DEFAULT, or NOTIFYONLY for a PM that is only notified.
		public string Mode;

		public OnPMReceived(string id, string username, string body, string mode)
		{
			ID = id;
			Username = username;
			Body = body;
			Mode = mode;
		}
	}
}
