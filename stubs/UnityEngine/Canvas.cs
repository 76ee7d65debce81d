// Stand-ins for Unity's Canvas and CanvasGroup: nothing is drawn, they hold their settings.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		/// <summary>
		/// Screen pixels per canvas unit.
		/// </summary>
		public float scaleFactor = 1f;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool blocksRaycasts = true;
		public bool interactable = true;
	}
}
