/*
 * On entering the state machine, sets the Animator's RandomAttack integer to a random value from 0
 * to attackCount minus one.
 */
using UnityEngine;

public class vRandomAttackBehaviour : StateMachineBehaviour
{
    public int attackCount;

    public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        animator.SetInteger("RandomAttack", Random.Range(0, attackCount));
    }
}
