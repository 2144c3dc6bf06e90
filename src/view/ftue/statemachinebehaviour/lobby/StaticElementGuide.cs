/*
 * Runs a timed tutorial step that finds a scene object by name and lifts it above the UI for
 * _exitTime seconds. Once the time is up, the object is put back and the tutorial is advanced.
 */
using UnityEngine;

namespace com.telrania.dice.legends.view.ftue.statemachinebehaviour.lobby
{
    public class StaticElementGuide : UiComponentGuide
    {
        [SerializeField]
        private string _gameObjectName;

        [SerializeField]
        private float _exitTime;

        private GameObject _gameObject;
        private float _timeLeft;

        public override void OnStateEnter(Animator animator, UnityEngine.AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);

            _gameObject = GameObject.Find(_gameObjectName);
            // The countdown restarts from the full value on every entry.
            _timeLeft = _exitTime;

            BubbleGameObject(_gameObject);
        }

        /// <summary>
        /// This override does not call the base, so the base class's position tracking for the
        /// lifted object does not run in this state.
        /// </summary>
        public override void OnStateUpdate(Animator animator, UnityEngine.AnimatorStateInfo stateInfo, int layerIndex)
        {
            _timeLeft -= Time.deltaTime;

            // Each update subtracts the frame time. For example, with _exitTime 3 at 60 frames per
            // second, the step ends after about 180 frames.
            if (_timeLeft > 0)
            {
                return;
            }

            UnbubbleGameObject(_gameObject);
            TutorialController.PassCurrentStep();
        }
    }
}
