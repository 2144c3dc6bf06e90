/*
 * Runs the lobby tutorial step for one game button as an animator state. On entry it waits until
 * the controller's button has a child object named _backgroundName. It then hides that child, puts
 * an instance of _highlightedBackground in its place, and lifts the button above the rest of the
 * UI. A click that reaches the button's tutorial event sets the head-to-head bool on the animator
 * to true, while a click on the animator's own Button sets it to false; both advance the tutorial.
 * On exit the listeners are removed and the swap and lift are undone.
 */
using System.Collections;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.view.ftue.lobby;
using UnityEngine;
using UnityEngine.UI;


namespace com.telrania.dice.legends.view.ftue.statemachinebehaviour.lobby
{
    public class SelectGameGuide : UiComponentGuide
    {
        [SerializeField] private string _backgroundName = "Background";        
        [SerializeField] private GameType _gameType;
        [SerializeField] private GameObject _highlightedBackground;        

        private LobbyTutorialController _controller;
        private Button _bigButton;
        private GameObject _originalBackground;
        private GameObject _tutorialBackground;                
        /// <summary>
        /// Kept so OnStateExit can stop the wait even if the background was never found.
        /// </summary>
        private Coroutine _highlightRoutine;

        public override void OnStateEnter(Animator animator, UnityEngine.AnimatorStateInfo stateInfo, int layerIndex)
        {   
            base.OnStateEnter(animator, stateInfo, layerIndex);            
            _controller = animator.GetComponent<LobbyTutorialController>();
            // A StateMachineBehaviour is not a MonoBehaviour and cannot run coroutines, so the
            // controller component hosts the coroutine.
            _highlightRoutine = _controller.StartCoroutine(HighlightButton());
            
            _bigButton = animator.GetComponent<Button>();
            _bigButton.onClick.AddListener(OnAnyClick);            
        }        

        public override void OnStateExit(Animator animator, UnityEngine.AnimatorStateInfo stateInfo, int layerIndex)
        {            
            base.OnStateExit(animator, stateInfo, layerIndex);
            _bigButton.onClick.RemoveListener(OnAnyClick);
            _controller.StopCoroutine(_highlightRoutine);
            // _tutorialBackground is only assigned after the wait succeeds. If the state exits
            // earlier, no swap, lift or tutorial subscription has happened, so there is nothing to
            // restore.
            if (_tutorialBackground == null)
            {
                return;
            }
            _controller.Button.ButtonClickTutor -= OnEnterH2H;
            UnbubbleGameObject(_controller.Button.gameObject);

            _originalBackground.SetActive(true);
            Destroy(_tutorialBackground);
            // Cleared so the next exit reflects only what the next entry set up.
            _tutorialBackground = null;
        }        

        private IEnumerator HighlightButton()
        {
            // WaitUntil polls GetBackground every frame. A successful poll also stores the found
            // child in _originalBackground, which the following lines rely on.
            yield return new WaitUntil(GetBackground);

            _originalBackground.SetActive(false);

            _tutorialBackground = Instantiate(_highlightedBackground) as GameObject;
                                    
            // The false argument keeps the prefab's local layout under the new parent. Copying the
            // sibling index makes the new background draw at the same depth as the one it
            // replaces.
            _tutorialBackground.transform.SetParent(_originalBackground.transform.parent, false);         
            _tutorialBackground.transform.SetSiblingIndex(_originalBackground.transform.GetSiblingIndex());

            _controller.Button.IsUsedInTutorial = true;
            _controller.Button.ButtonClickTutor += OnEnterH2H;

            // This is done last, so the button only leaves its hierarchy once the background swap
            // and the click hook are in place.
            BubbleGameObject(_controller.Button.gameObject);
        }

        private void OnEnterH2H(GameTemplate gameTemplate)
        {
            _controller.Animator.SetBool(_controller.H2HStartTrigger, true);

            TutorialController.PassCurrentStep();
        }

        /// <summary>
        /// This unhooks the tutorial handler and returns the button to normal use before the step
        /// passes, so later clicks on the game button no longer trigger OnEnterH2H.
        /// </summary>
        private void OnAnyClick()
        {
            _controller.Animator.SetBool(_controller.H2HStartTrigger, false);
            
            _controller.Button.ButtonClickTutor -= OnEnterH2H;
            _controller.Button.IsUsedInTutorial = false;

            TutorialController.PassCurrentStep();
        }        

        /// <summary>
        /// This returns false while the controller has no button yet. GetComponentsInChildren
        /// includes the button's own transform, and the search takes the first object whose name
        /// exactly matches _backgroundName (case-sensitive).
        /// </summary>
        private bool GetBackground()
        {
            if (_controller.Button == null)
            {
                return false;
            }
            
            _originalBackground = _controller.Button.GetComponentsInChildren<Transform>()
                .Select(t => t.gameObject)
                .FirstOrDefault(g => g.name.Equals(_backgroundName));
            
            return _originalBackground != null;
        }
    }
}
