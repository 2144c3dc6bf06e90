/*
 * On entering its state, asks the gameplay tutorial on the animator's object to highlight the
 * listed table dice after the configured delay.
 */
namespace com.telrania.dice.legends.view.ftue.statemachinebehaviour
{
    using UnityEngine;

    public class HighlightTableDice : StateMachineBehaviour
    {
        [SerializeField] private int[] _dices;
        [SerializeField] private float _delay;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.GetComponent<GameplayTutorial>().HighlightTableDice(_dices, _delay);
        }
    }
}
