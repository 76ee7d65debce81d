using System;

namespace VELRALIX
{
	/// <summary>
	/// In-process message bus. Handlers added for T are called by Message.Post with a T.
	/// </summary>
	public static class Message<T>
	{
		static Action<T> handlers;

		public static void Add(Action<T> handler)
		{
			handlers += handler;
		}

		public static void Remove(Action<T> handler)
		{
			handlers -= handler;
		}

		internal static void Post(T message)
		{
			if (handlers != null)
				handlers(message);
		}
	}

	public static class Message
	{
		/// <summary>
		/// Calls every handler added for T, in the order they were added.
		/// </summary>
		public static void Post<T>(T message)
		{
			Message<T>.Post(message);
		}
	}
}
