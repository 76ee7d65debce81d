// Stand-ins for Unity's asset types Sprite, AudioClip, TextAsset and Font; each has a stand-in
// constructor, since no asset files are imported here.
namespace UnityEngine
{
	public class Sprite : Object
	{
		/// <summary>
		/// Local bounds, centred on the pivot.
		/// </summary>
		public Bounds bounds;

		/// <summary>
		/// Stand-in: a blank placeholder sprite of the given size in world units.
		/// </summary>
		public Sprite(string name, float width, float height)
		{
			this.name = name;
			bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0f));
		}
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Seconds.
		/// </summary>
		public float length;

		/// <summary>
		/// Stand-in: a silent clip lasting length seconds.
		/// </summary>
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class TextAsset : Object
	{
		public string text;

		/// <summary>
		/// Stand-in: reading the file is the caller's business.
		/// </summary>
		public TextAsset(string text)
		{
			this.text = text;
		}
	}

	public class Font : Object
	{
		/// <summary>
		/// Stand-in: a font known only by name.
		/// </summary>
		public Font(string name)
		{
			this.name = name;
		}
	}
}
