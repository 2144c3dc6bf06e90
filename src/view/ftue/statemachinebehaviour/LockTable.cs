/*
 * Disables input on the scene's table viewport while its state is active. The viewport found on
 * enter is kept in a field so that exit re-enables the same one.
 */
namespace com.telrania.dice.legends.view.ftue.statemachinebehaviour
{
    using com.telrania.dice.legends.view.gameplay.components;
    using UnityEngine;

    public class LockTable : StateMachineBehaviour
    {
        private TableViewPort _tableViewPort;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            _tableViewPort = FindObjectOfType<TableViewPort>();
            _tableViewPort.ToggleInput(false);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            _tableViewPort.ToggleInput(true);
        }
    }
}
