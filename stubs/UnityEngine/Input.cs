// Stand-in for Unity's Input, KeyCode and Screen; the example and tests set the state with the Set* calls.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static HashSet<int> pending = new HashSet<int>(), now = new HashSet<int>(), before = new HashSet<int>();

		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButtonDown(int button) { return Down(-1 - button); }
		public static bool GetKey(KeyCode key) { return now.Contains((int)key); }
		public static bool GetKeyDown(KeyCode key) { return Down((int)key); }

		/// <summary>Stand-in only: the mouse position in screen pixels, at once.</summary>
		public static void SetMousePosition(Vector3 position) { mousePosition = position; }

		/// <summary>Stand-in only: holds or releases a button from the next Engine.Frame on.</summary>
		public static void SetMouseButton(int button, bool down) { Set(-1 - button, down); }

		/// <summary>Stand-in only: holds or releases a key from the next Engine.Frame on.</summary>
		public static void SetKey(KeyCode key, bool down) { Set((int)key, down); }

		static bool Down(int k) { return now.Contains(k) && !before.Contains(k); }

		static void Set(int k, bool down)
		{
			if (down) pending.Add(k);
			else pending.Remove(k);
		}

		internal static void NextFrame()
		{
			before = now;
			now = new HashSet<int>(pending);
		}

		internal static void Reset()
		{
			pending.Clear();
			now.Clear();
			before.Clear();
			mousePosition = default(Vector3);
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}
}
