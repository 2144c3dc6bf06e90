/*
 * As soon as this animator state is entered, the lobby tutorial moves on to its next step. The
 * button's game is only started when the state is left, after the button has been taken out of
 * tutorial use.
 */
using com.telrania.dice.legends.view.ftue.lobby;
using UnityEngine;

namespace com.telrania.dice.legends.view.ftue.statemachinebehaviour.lobby
{
    public class StartHeadToHeadGame : StateMachineBehaviour
    {
        /// <summary>
        /// Stored on entry so OnStateExit works on the same controller.
        /// </summary>
        private LobbyTutorialController _controller;

        public override void OnStateEnter(Animator animator, UnityEngine.AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);
            
            _controller = animator.GetComponent<LobbyTutorialController>();
            _controller.PassCurrentStep();
        }
    
        public override void OnStateExit(Animator animator, UnityEngine.AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);
            // Tutorial use is switched off before StartGame runs.
            _controller.Button.IsUsedInTutorial = false;
            _controller.Button.StartGame();
        }
    }
}
