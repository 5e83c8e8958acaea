/*
 * Animator state behaviour for the game state; its enter callback and ButtlePool have empty
 * bodies.
 */
using UnityEngine;

public class FSM_Game : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
    public void ButtlePool()
    {

    }
}
