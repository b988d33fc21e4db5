// Stand-in for the Unity engine's StateMachineBehaviour (UnityEngine): a script attached to an Animator state; not Unity's code.
namespace UnityEngine
{
    public abstract class StateMachineBehaviour : Object
    {
        /// <summary>
        /// Called by Animator.Play for the state the behaviour was added to.
        /// </summary>
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
