/*
 * A popup state that also writes its configured text into the Hint component of the popup it
 * created.
 */
namespace com.telrania.dice.legends.ftue
{
    using view.common;
    using UnityEngine;

    public class ShowHint : ShowPopup
    {
        [SerializeField] private string _text;

        public string Text
        {
            get { return _text; }
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);
            // Must follow the base call, because Instance is only assigned once base.OnStateEnter
            // has instantiated the prefab.
            Instance.GetComponent<Hint>().Setup(_text);
        }
    }
}
