// Stand-ins for Unity's Animator, AnimatorStateInfo and StateMachineBehaviour: a one-layer state
// machine with no clips, where a trigger enters the state of its name for clipLength seconds.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		/// <summary>
		/// Stand-in: the state the animator starts in and returns to.
		/// </summary>
		public string defaultState = "Default";

		/// <summary>
		/// Stand-in: seconds a triggered state lasts before returning to defaultState; 0 or less
		/// keeps it.
		/// </summary>
		public float clipLength = 1f;

		/// <summary>
		/// Stand-in: the behaviours attached to each state, by state name, told when it is entered
		/// or left.
		/// </summary>
		public Dictionary<string, List<StateMachineBehaviour>> behaviours = new Dictionary<string, List<StateMachineBehaviour>>();

		public Dictionary<string, bool> bools = new Dictionary<string, bool>();

		string state;
		float enteredAt;

		/// <summary>
		/// The current state; a triggered state that has lasted clipLength ends here.
		/// </summary>
		public string currentState
		{
			get
			{
				Settle();
				return state;
			}
		}

		void Update()
		{
			Settle();
		}

		/// <summary>
		/// Enters defaultState at first, and again once a triggered state has lasted clipLength.
		/// </summary>
		void Settle()
		{
			if (state == null) Enter(defaultState);
			if (state != defaultState && clipLength > 0f && Time.time - enteredAt >= clipLength) Enter(defaultState);
		}

		void Enter(string next)
		{
			if (state != null) Tell(false);
			state = next;
			enteredAt = Time.time;
			Tell(true);
		}

		void Tell(bool enter)
		{
			List<StateMachineBehaviour> list;
			if (!behaviours.TryGetValue(state, out list)) return;
			AnimatorStateInfo info = new AnimatorStateInfo { shortNameHash = StringToHash(state) };
			foreach (StateMachineBehaviour b in list.ToArray())
			{
				if (enter) b.OnStateEnter(this, info, 0);
				else b.OnStateExit(this, info, 0);
			}
		}

		/// <summary>
		/// Enters the trigger's state at once (again if already in it).
		/// </summary>
		public void SetTrigger(string name)
		{
			Settle();
			Enter(name);
		}

		public void ResetTrigger(string name)
		{
		}

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { shortNameHash = StringToHash(currentState) };
		}

		/// <summary>
		/// FNV-1a, the same in every run.
		/// </summary>
		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name) h = (h ^ c) * 16777619;
			return (int)h;
		}
	}

	public struct AnimatorStateInfo
	{
		public int shortNameHash;
	}

	public abstract class StateMachineBehaviour
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}
}
