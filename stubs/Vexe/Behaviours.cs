// Stand-ins for the Vexe framework's BaseBehaviour and BetterBehaviour: MonoBehaviours whose extra
// inspector drawing does not exist here.
using UnityEngine;

namespace Vexe.Runtime.Types
{
	public class BaseBehaviour : MonoBehaviour
	{
	}

	public class BetterBehaviour : BaseBehaviour
	{
	}
}
