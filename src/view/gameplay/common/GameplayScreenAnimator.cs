/*
 * Fires the match-ready animation trigger on an Animator; the trigger name is set in the
 * inspector.
 */
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.common
{
	public class GameplayScreenAnimator : strange.extensions.mediation.impl.View
	{
		[SerializeField] private Animator _animator;
		[SerializeField] private string _matchReadyTrigger;

		protected Animator Animator
		{
			get { return _animator; }
		}

		public void FireMatchReady()
		{
			Animator.SetTrigger(_matchReadyTrigger);
		}
	}
}
