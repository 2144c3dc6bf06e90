/*
 * On entering its state, opens or closes the scene's combinations panel by setting its toggle to
 * the configured value.
 */
namespace com.telrania.dice.legends.view.ftue.statemachinebehaviour
{
    using com.telrania.dice.legends.view.gameplay.common.components;
    using UnityEngine;

    public class ShowScoringCombinationsPanel : StateMachineBehaviour
    {
        [SerializeField] private bool _show;

        private CombinationsPanel _panel;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            _panel = FindObjectOfType<CombinationsPanel>();
            // Setting isOn raises the toggle's change event when the value differs, so panel
            // listeners react as they would to a click.
            _panel.Toggle.isOn = _show;
        }
    }
}
