/*
 * Drives the lobby tutorial. On Awake it finds the lobby scroll view, hides the dropdown menu's
 * sign button, and waits in a coroutine for a game button of the chosen type at level 1 or below.
 * It then fires the game-loaded trigger on the animator. The found button, the scroll view and the
 * scroll position are exposed for the mediator and the animator's states. Completing the tutorial
 * destroys the object, and OnDestroy shows the sign button again.
 */
namespace com.telrania.dice.legends.view.ftue.lobby
{
    using System.Collections;
    using System.Linq;
    using com.telrania.dice.legends.view.common;
    using com.telrania.dice.legends.view.lobby.gameselector;
    using model.dto;
    using UnityEngine;

    public class LobbyTutorialController : TutorialController
    {
        [SerializeField] private string _gameLoadedTrigger;
        [SerializeField] private string _h2hStartTrigger;
        
        [SerializeField] private int _scrollPosition;
        [SerializeField] private GameType _gameType;

        [SerializeField] private ContextMenuView _dropdownMenu;

        private MainLobbyScrollView _scrollView;
        private GameTemplateButton _button;

        public string H2HStartTrigger
        {
            get { return _h2hStartTrigger; }
        }

        public MainLobbyScrollView ScrollView
        {
            get { return _scrollView; }
        }

        public int ScrollPosition
        {
            get { return _scrollPosition; }
        }

        public GameTemplateButton Button
        {
            get { return _button; }
        }

        protected override void Awake()
        {
            base.Awake();
            _scrollView = FindObjectOfType<MainLobbyScrollView>();
            
            _dropdownMenu.ToggleSignButton(false);
            
            StartCoroutine(HandleGameTemplateLoading());
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _dropdownMenu.ToggleSignButton(true);
        }

        public IEnumerator HandleGameTemplateLoading()
        {
            // WaitUntil checks the predicate once per frame, so the trigger fires on the first
            // frame the matching button exists.
            yield return new WaitUntil(HeadToHeadButtonInstantiated);
            Animator.SetTrigger(_gameLoadedTrigger);
            yield break;
        }

        private bool HeadToHeadButtonInstantiated()
        {
            var buttons = _scrollView.GetComponentsInChildren<GameTemplateButton>();
            // Takes the first child button of the configured game type with level at most 1:
            // levels 0 and 1 match, level 2 does not. The match is stored for the Button property.
            _button = buttons.FirstOrDefault(b => b.GameTemplate.GameType == _gameType && b.GameTemplate.GameLevel <= 1);
            return _button != null;
        }

        public override void Complete()
        {
            base.Complete();
            // Destroying the object also runs OnDestroy, which turns the sign button back on.
            Destroy(gameObject);
        }
    }
}
