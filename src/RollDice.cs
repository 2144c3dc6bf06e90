/// <summary>
/// On entering an animator state, asks the tutorial mediator on the animator's object to roll the
/// dice values set on the state. Leaving the state does nothing.
/// </summary>
public class RollDice : UnityEngine.StateMachineBehaviour {
	[UnityEngine.SerializeField] private int[] _dices;

	public override void OnStateEnter(UnityEngine.Animator animator, UnityEngine.AnimatorStateInfo stateInfo, int layerIndex)
    {
		animator.GetComponent<com.telrania.dice.legends.view.ftue.gameplay.GameplayTutorialMediator>().Roll(_dices);
	}

	public override void OnStateExit(UnityEngine.Animator animator, UnityEngine.AnimatorStateInfo stateInfo, int layerIndex) {
			
	}
}
