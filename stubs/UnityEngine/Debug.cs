// Stand-in for Unity's Debug: messages go to standard output with their level; drawing does nothing.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { System.Console.WriteLine("[Log] " + message); }
		public static void LogWarning(object message) { System.Console.WriteLine("[Warning] " + message); }
		public static void LogError(object message) { System.Console.WriteLine("[Error] " + message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
