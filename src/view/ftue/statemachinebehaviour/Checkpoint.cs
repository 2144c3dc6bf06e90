/*
 * On entering its state, saves that state's short name hash as the tutorial's checkpoint through
 * the controller on the animator's object.
 */
namespace com.telrania.dice.legends.view.ftue.statemachinebehaviour
{
    using UnityEngine;

    public class Checkpoint : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            var tutorialController = animator.GetComponent<ITutorialController>();
            tutorialController.SaveCheckpoint(stateInfo.shortNameHash);
        }
    }
}
