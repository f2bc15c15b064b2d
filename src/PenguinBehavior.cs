/*
 * When the animator enters this state, starts the snow puff on the animated object.
 */
using UnityEngine;
public class PenguinBehavior : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.GetComponent<PenguinSnowPuff>().InitSnowPuff();
    }
}
