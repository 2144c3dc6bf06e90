/*
 * Base for tutorial animator states. On entry it fetches the ITutorialController from the
 * animator's object and, when _lockScreen is set, locks the screen until exit. Subclasses call
 * BubbleGameObject to move one UI object under the animator's transform as its last child, so it
 * draws on top. The object's parent, sibling index and local position are saved at that point, and
 * UnbubbleGameObject puts them back. While an object is lifted, each update keeps its world
 * position where its old parent would place it.
 */
namespace com.telrania.dice.legends.view.ftue.statemachinebehaviour.lobby
{
    using UnityEngine;

    public class UiComponentGuide : StateMachineBehaviour
    {
        [SerializeField]
        private bool _lockScreen = true;

        /// <summary>
        /// Assigned in OnStateEnter, so subclasses must call base.OnStateEnter before using it.
        /// </summary>
        protected ITutorialController TutorialController;
        private Transform _transform;
        private Transform _parent;
        private Animator _animator;
        private Vector3 _localPostion;
        private int _sibling;
        
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            _animator = animator;
            TutorialController = animator.GetComponent<ITutorialController>();

            if (_lockScreen)
            {
                TutorialController.LockScreen();
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (_lockScreen)
            {
                TutorialController.UnlockScreen();
            }
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (_transform != null)
            {
                // The saved local position is mapped through the old parent's current matrix. If
                // that parent moves or scrolls, the lifted object follows it.
                _transform.position = _parent.localToWorldMatrix.MultiplyPoint3x4(_localPostion);
            }
        }

        /// <summary>
        /// Only one object is tracked at a time; a second call overwrites the saved parent, index
        /// and position.
        /// </summary>
        protected void BubbleGameObject(GameObject gameObject)
        {
            _transform = gameObject.transform;
            _parent = _transform.parent;
            _sibling = _transform.GetSiblingIndex();
            _localPostion = _transform.localPosition;
            
            // Passing true keeps the world position, so the object does not jump when it changes
            // parent.
            _transform.SetParent(_animator.transform, true);
            _transform.SetAsLastSibling();
        }

        /// <summary>
        /// This restores the object saved by the last BubbleGameObject call; the argument itself is
        /// not read.
        /// </summary>
        protected void UnbubbleGameObject(GameObject gameObject)
        {
            _transform.SetParent(_parent, true);
            _transform.SetSiblingIndex(_sibling);
            _transform.localPosition = _localPostion;
        }
    }
}
