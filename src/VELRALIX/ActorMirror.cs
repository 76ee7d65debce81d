/*
 * Holds the animators and mouth controller that ActorMouthController drives alongside the actor.
 */
using UnityEngine;

namespace VELRALIX
{
	public class ActorMirror : BaseObject
	{
		public Animator bodyAnimator;
		public Animator headAnimator;
		public ActorMouthController mouthController;
	}
}
