/*
 * Destroys the animator's whole GameObject on the first update of its state that is not part of a
 * transition, so any blend into the state finishes first.
 */
namespace com.telrania.dice.legends.view.ftue.statemachinebehaviour
{
    using UnityEngine;

    public class Destroy : StateMachineBehaviour
    {
        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (!animator.IsInTransition(layerIndex))
            {
                Object.Destroy(animator.gameObject);
            }
        }
    }
}
