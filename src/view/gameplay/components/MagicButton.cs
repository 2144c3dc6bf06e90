/*
 * Wraps a Button whose enabled look and sound are driven by its Animator. The underlying Button is
 * kept interactable so clicks always fire.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.gameplay.components
{
	[RequireComponent(typeof(Button))]
	[RequireComponent(typeof(Animator))]
	public class MagicButton : MonoBehaviour
	{
		[SerializeField]
		private Button _targetButton;
		[SerializeField]
		private Animator _animator;
		[SerializeField]
		private AudioSource _audioSource;

		/// <summary>
		/// Reads and writes the enabled state through the button's transition mode: Animation means
		/// enabled and None means disabled.
		/// </summary>
		public bool interactable
		{
			get { return GetInteractable(); }
			set { SetItnteractable(value); }
		}

		public void Start()
		{
			// Makes the wrapped Button clickable at start, so callers must check interactable
			// themselves to refuse a click.
			_targetButton.interactable = true;
		}

		public Button.ButtonClickedEvent onClick
		{
			get { return _targetButton.onClick; }
		}

		private bool GetInteractable()
		{
			return _targetButton.transition == Selectable.Transition.Animation;
		}

		private void SetItnteractable(bool enable)
		{
			if (enable)
			{
				_targetButton.transition = Selectable.Transition.Animation;
				_animator.SetTrigger(_targetButton.animationTriggers.normalTrigger);
			}
			else
			{
				_animator.SetTrigger(_targetButton.animationTriggers.disabledTrigger);
				// Resets the normal trigger so a pending enable does not override the disabled
				// animation.
				_animator.ResetTrigger(_targetButton.animationTriggers.normalTrigger);
				_targetButton.transition = Selectable.Transition.None;
			}
		}

		private void Update()
		{
			// Mute changes only between plays, so a sound that has started is not cut off midway.
			if (_audioSource != null && !_audioSource.isPlaying)
			{
				_audioSource.mute = !interactable;
			}
		}
	}
}
