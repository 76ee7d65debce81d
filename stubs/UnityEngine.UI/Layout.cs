// Stand-ins for Unity UI's VerticalLayoutGroup and GraphicRaycaster: they only exist to be found.
namespace UnityEngine.UI
{
	public class VerticalLayoutGroup : Behaviour
	{
	}

	public class GraphicRaycaster : Behaviour
	{
	}
}
