/*
 * On entering an animator state, sets whether the save and roll buttons can be used and whether
 * the table's cup shakes. All three values come from fields set on the state.
 */
using com.telrania.dice.legends.view.gameplay.components;

public class EnableControls : UnityEngine.StateMachineBehaviour
{
    [UnityEngine.SerializeField] private bool _saveButton;
    [UnityEngine.SerializeField] private bool _rollButton;
    [UnityEngine.SerializeField] private bool _shakeCup;

    public override void OnStateEnter(UnityEngine.Animator animator, UnityEngine.AnimatorStateInfo stateInfo, int layerIndex)
    {
        var controlsBar = UnityEngine.Object.FindObjectOfType<ControlsBar>();
        controlsBar.ButtonSave.interactable = _saveButton;
        controlsBar.ButtonRoll.interactable = _rollButton;

        var diceCup = UnityEngine.Object.FindObjectOfType<TableView>();
        diceCup.ShakeCup(_shakeCup);
    }
}
