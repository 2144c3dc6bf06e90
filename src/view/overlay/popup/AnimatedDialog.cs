using System;
using System.Collections;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.overlay.popup
{
    /// <summary>
    /// Base of every popup run by the DialogContainer. The animator's opening state plays each
    /// time the dialog is enabled and the closing one on HideWithAnimation; the TransitionComplete
    /// behaviour on those states calls FireTransitionComplete when they end. A dialog without an
    /// animator controller completes each transition on the next frame instead.
    /// </summary>
    public class AnimatedDialog : View
    {
        [SerializeField]
        private string _hideTrigger = "Hide";

        private Animator _animator;

        /// <summary>
        /// Raised from OnDestroy, so the container also learns of a dialog that destroyed itself.
        /// </summary>
        public event Action<AnimatedDialog> Destroyed;

        /// <summary>
        /// Raised when an opening or closing transition has finished.
        /// </summary>
        public event Action TransitionComplete;

        /// <summary>
        /// Raised by Close; the container listens while the dialog is shown and then closes it.
        /// </summary>
        public event Action CloseDialog;

        public string Name
        {
            get { return gameObject.name; }
        }

        public bool IsActive
        {
            get { return gameObject.activeSelf; }
        }

        protected override void Awake()
        {
            base.Awake();
            _animator = GetComponent<Animator>();
        }

        protected virtual void OnEnable()
        {
            // An enabled animator starts in its opening state by itself.
            if (!HasAnimator())
                StartCoroutine(CompleteTransitionNextFrame());
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (Destroyed != null)
                Destroyed(this);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public virtual void HideWithAnimation()
        {
            if (HasAnimator())
                _animator.SetTrigger(_hideTrigger);
            else if (gameObject.activeInHierarchy)
                StartCoroutine(CompleteTransitionNextFrame());
            else
                FireTransitionComplete();
        }

        public void Close()
        {
            if (CloseDialog != null)
                CloseDialog();
        }

        public void DestroySelf()
        {
            Destroy(gameObject);
        }

        public void FireTransitionComplete()
        {
            if (TransitionComplete != null)
                TransitionComplete();
        }

        private bool HasAnimator()
        {
            return _animator != null && _animator.runtimeAnimatorController != null && _animator.isInitialized;
        }

        private IEnumerator CompleteTransitionNextFrame()
        {
            yield return null;
            FireTransitionComplete();
        }
    }
}
