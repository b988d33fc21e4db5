/*
 * On each entry into its animator state, writes a random value from 0 to 1 to the named float
 * parameter.
 */
using UnityEngine;

public class AnimatorRandom : StateMachineBehaviour
{
    public string outputParameterName;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetFloat(outputParameterName, Random.Range(0f, 1000f) / 1000f);
    }
}
