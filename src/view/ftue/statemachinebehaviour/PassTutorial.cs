/*
 * On entering its state, marks the tutorial complete by calling Complete on the controller
 * attached to the animator's object.
 */
namespace com.telrania.dice.legends.view.ftue.statemachinebehaviour
{
    using UnityEngine;

    public class PassTutorial : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            var tutorialController = animator.GetComponent<ITutorialController>();
            tutorialController.Complete();
        }
    }
}
