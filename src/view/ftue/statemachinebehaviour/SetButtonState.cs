/*
 * On entering its state, finds a scene object by name and sets the interactable flag of its
 * Selectable.
 */
namespace com.telrania.dice.legends.view.ftue.statemachinebehaviour
{
    using UnityEngine;
    using UnityEngine.UI;

    public class SetButtonState : StateMachineBehaviour
    {
        [SerializeField] private string _gameObjectName;
        [SerializeField] private bool _interactable;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // GameObject.Find only matches active objects, so the named object must be active when
            // the state is entered.
            var button = GameObject.Find(_gameObjectName).GetComponent<Selectable>();
            button.interactable = _interactable;
        }
    }
}
