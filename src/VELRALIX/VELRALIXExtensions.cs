using System.Collections.Generic;

namespace VELRALIX
{
	public static class VELRALIXExtensions
	{
		/// <summary>
		/// The first length characters, or the whole text when it is shorter.
		/// </summary>
		public static string Truncate(this string text, int length)
		{
			return text.Length <= length ? text : text.Substring(0, length);
		}

		/// <summary>
		/// The item at index, or default when index is out of range.
		/// </summary>
		public static T ValueOrDefault<T>(this IList<T> list, int index)
		{
			return index >= 0 && index < list.Count ? list[index] : default(T);
		}
	}
}
