/// <summary>
/// When an animator state is entered, places a copy of the highlight prefab inside one entry of the
/// scene's combinations panel, chosen by its child index in the panel's container. It then hands
/// that copy to the GameplayTutorial on the animator's object. The copy becomes the entry's first
/// child, so it draws beneath the entry's other content.
/// </summary>
public class HighlightCombination : UnityEngine.StateMachineBehaviour {
		[UnityEngine.SerializeField] private UnityEngine.GameObject _highlight;
		[UnityEngine.SerializeField] private int _combinationSiblingIndex;


        public override void OnStateEnter(UnityEngine.Animator animator, UnityEngine.AnimatorStateInfo stateInfo, int layerIndex)
        {
            var combinations = UnityEngine.Object.FindObjectOfType<com.telrania.dice.legends.view.gameplay.common.components.CombinationsPanel>();
		    var combination = combinations.ContextContainer.transform.GetChild(_combinationSiblingIndex);

		    var instance = CreateHighlight(combination);

		    var tutorial = animator.GetComponent<com.telrania.dice.legends.view.ftue.GameplayTutorial>();
		    tutorial.HighlightScoringCombination(instance);
        }

        private UnityEngine.GameObject CreateHighlight(UnityEngine.Transform parent)
        {
            var instance = UnityEngine.Object.Instantiate(_highlight);
            instance.transform.SetParent(parent, false);
            instance.transform.SetAsFirstSibling();
            return instance;
        }
	}
