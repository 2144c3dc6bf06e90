/*
 * Blocks dice collecting in the gameplay tutorial while its state is active. Entering turns
 * collecting off and exiting turns it back on.
 */
namespace com.telrania.dice.legends.view.ftue.statemachinebehaviour
{
    using UnityEngine;

    public class DisableCollect : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.GetComponent<GameplayTutorial>().ToggleCanCollect(false);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.GetComponent<GameplayTutorial>().ToggleCanCollect(true);
        }
    }
}
