/*
 * On entering its state, waits until the animator layer has finished its transition and then calls
 * the AnimatedDialog's FireTransitionComplete. The coroutine runs on the dialog, because a
 * StateMachineBehaviour is not a MonoBehaviour and cannot start one itself.
 */
namespace com.telrania.dice.legends.view.ftue.statemachinebehaviour
{
    using System;
    using System.Collections;
    using UnityEngine;

    public class TransitionComplete : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            var dialog = animator.GetComponent<overlay.popup.AnimatedDialog>();
            dialog.StartCoroutine(HandleTransition(animator, layerIndex, dialog.FireTransitionComplete));
        }

        public IEnumerator HandleTransition(Animator animator, int layerIndex, Action onComplete)
        {
            yield return new WaitUntil(() => !animator.IsInTransition(layerIndex));
            onComplete();
        }
    }
}
