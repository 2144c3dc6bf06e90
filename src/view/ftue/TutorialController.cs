namespace com.telrania.dice.legends.view.ftue
{
    using System;
    using strange.extensions.mediation.impl;
    using UnityEngine;

    /// <summary>
    /// Base of the tutorials: an animator whose states are the steps. Steps pass through the
    /// next-step trigger, a saved checkpoint is resumed through the special "Checkpoint" state,
    /// which reads the saved state hash from an integer parameter.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class TutorialController : View, ITutorialController
    {
        [SerializeField] private string _name;
        [SerializeField] private GameObject _inputBlocker;

        [SerializeField] private string _startTrigger = "Start";
        [SerializeField] private string _nextStepTrigger = "Next";
        [SerializeField] private string _checkpointTrigger = "Checkpoint";
        [SerializeField] private string _checkpointParameter = "CheckpointState";

        private Animator _animator;

        public event Action<int> CheckpointReached;
        public event Action Completed;

        public string Name
        {
            get { return _name; }
        }

        public Animator Animator
        {
            get { return _animator; }
        }

        protected override void Awake()
        {
            // The animator is taken first: registering with the context lets the mediator start the
            // tutorial at once.
            _animator = GetComponent<Animator>();
            UnlockScreen();
            base.Awake();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            UnlockScreen();
        }

        public void StartTutorial()
        {
            _animator.SetTrigger(_startTrigger);
        }

        public void LockScreen()
        {
            if (_inputBlocker != null)
            {
                _inputBlocker.SetActive(true);
            }
        }

        public void UnlockScreen()
        {
            if (_inputBlocker != null)
            {
                _inputBlocker.SetActive(false);
            }
        }

        public virtual void PassCurrentStep()
        {
            _animator.SetTrigger(_nextStepTrigger);
        }

        public void SaveCheckpoint(int stateNameHash)
        {
            if (CheckpointReached != null)
            {
                CheckpointReached(stateNameHash);
            }
        }

        public void LoadCheckpoint(int stateNameHash)
        {
            _animator.SetInteger(_checkpointParameter, stateNameHash);
            _animator.SetTrigger(_checkpointTrigger);
        }

        public virtual void Complete()
        {
            UnlockScreen();

            if (Completed != null)
            {
                Completed();
            }
        }
    }
}
