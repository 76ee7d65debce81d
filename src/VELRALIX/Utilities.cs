using UnityEngine;

namespace VELRALIX
{
	public static class Utilities
	{
		/// <summary>
		/// Splits a script into its lines.
		/// </summary>
		public static string[] splitString(string text)
		{
			return text.Split('\n');
		}

		/// <summary>
		/// Prepares a script for splitting: every line ending becomes "\n". The conditional tags
		/// stay in the text; the parser reads them line by line.
		/// </summary>
		public static string ProcessConditionals(string text)
		{
			return text.Replace("\r\n", "\n").Replace('\r', '\n');
		}

		/// <summary>
		/// "%name" gives the text of the caller's Properties[name]. An unknown variable stays as it was.
		/// </summary>
		public static string ReplaceVariables(BaseObject caller, string token)
		{
			string name = token.Substring(1);
			if (caller != null && caller.Properties.ContainsKey(name))
				return caller.Properties[name].ToString();
			return token;
		}

		/// <summary>
		/// There is no portrait art, so every user gets a blank placeholder.
		/// </summary>
		public static Sprite GetUserPortrait(string username)
		{
			return new Sprite(username, 1, 1);
		}
	}
}
