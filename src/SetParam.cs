/*
 * Sets the Animator bool named by parameter to state when this state is entered, and to its
 * opposite on exit.
 */
using UnityEngine;
public class SetParam : StateMachineBehaviour {
    public string parameter;
    public bool state;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { animator.SetBool(parameter, state); }
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)  { animator.SetBool(parameter, !state); }
}
