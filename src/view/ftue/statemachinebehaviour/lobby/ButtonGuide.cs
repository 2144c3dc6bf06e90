/*
 * Guides the player to a named button. Entering finds the button, listens for its clicks and
 * bubbles it through the base guide. Exiting removes the listener and unbubbles the button. A
 * click advances the tutorial one step.
 */
namespace com.telrania.dice.legends.view.ftue.statemachinebehaviour.lobby
{
    using UnityEngine;
    using UnityEngine.UI;

    public class ButtonGuide : UiComponentGuide
    {
        [SerializeField] private string _buttonName;

        private Button _button;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);

            // Kept in a field so that exit removes the listener from the same button instance.
            _button = GameObject.Find(_buttonName).GetComponent<Button>();
            _button.onClick.AddListener(OnClick);
            BubbleGameObject(_button.gameObject);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);

            _button.onClick.RemoveListener(OnClick);
            UnbubbleGameObject(_button.gameObject);
        }

        private void OnClick()
        {
            TutorialController.PassCurrentStep();
        }
    }
}
