/*
 * Shows one game template in the lobby carousel as a clickable card with cost, title, round count
 * and an animated prize figure, and turns clicks into ButtonClick or, in tutorial mode,
 * ButtonClickTutor. Setup must run first: it fills the texts, adopts the header object and its
 * Animator, stores the template and then raises TemplateChanged so listeners can set the lock and
 * play state. Each frame Update compares the template's Win with the last shown prize and tweens
 * or writes the new value. Lock creates a padlock once, whose ConstantForce receives the
 * carousel's wind through ApplyWindForce, while Unlock releases it and DestroyLock removes it.
 */
using System;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.view.common.tween;
using strange.extensions.mediation.impl;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace com.telrania.dice.legends.view.lobby.gameselector
{
    public class GameTemplateButton : View
    {
        [SerializeField] private TextMeshProUGUI _title;
        [SerializeField] private TextMeshProUGUI _description;
        [SerializeField] private TextMeshProUGUI _cost;
        [SerializeField] private TextMeshProUGUI _prize;
        [SerializeField] private Transform _iconContainer;
        [SerializeField] private Button _button;
        [SerializeField] private GameObject _lockPrefab;
        [SerializeField] private Tween _prizeTween;
        [SerializeField] private GameType _gameType;

        /// <summary>
        /// When true, a click raises ButtonClickTutor instead of going through StartGame.
        /// </summary>
        public bool IsUsedInTutorial;

        /// <summary>
        /// Last prize value written or tweened to; Update compares against it so it acts only when
        /// Win changes.
        /// </summary>
        private int _prizeValue;
        // Lock info
        private int _level;
        // Lock object
        private Lock _lock;
        /// <summary>
        /// Found under the instantiated padlock; it is null until Lock runs and again after
        /// DestroyLock.
        /// </summary>
        private ConstantForce _lockForce;
        // Button animator
        private Animator _headerAnimator;

        public event Action<GameTemplateButton, GameTemplate> TemplateChanged;
        public event Action<GameTemplate> ButtonClick;
        public event Action<GameTemplate> ButtonClickTutor;

        [CanBeNull]
        public GameTemplate GameTemplate { get; private set; }

        [CanBeNull, UsedImplicitly]
        public GameType GameType { get { return _gameType; } }

        protected override void Awake()
        {
            base.Awake();
            // Registered once in Awake, so clicks reach OnButton for the lifetime of the object.
            _button.onClick.AddListener(OnButton);
        }

        public void OnEnable()
        {
            // Null until Setup has taken the header's Animator; once set, re-showing the card
            // copies the button's interactable state back into the Enable parameter.
            if (_headerAnimator != null)
            {
                _headerAnimator.SetBool("Enable", _button.interactable);
            }
        }

        private void OnButton()
        {
            // Neither branch raises anything when no template has been set or no one is
            // subscribed.
            if (IsUsedInTutorial)
            {
                if (ButtonClickTutor != null && GameTemplate != null)
                {
                    ButtonClickTutor.Invoke(GameTemplate);
                }
            }
            else
            {
                StartGame();
            }
        }

        /// <summary>
        /// Raises ButtonClick for the current template; callable directly as well as from a
        /// non-tutorial click.
        /// </summary>
        public void StartGame()
        {
            if (ButtonClick != null && GameTemplate != null)
            {
                ButtonClick.Invoke(GameTemplate);
            }
        }

        public void Setup(GameTemplate gameTemplate, GameObject header)
        {
            // The header's Animator carries the Enable state that Lock, Unlock and OnEnable set.
            _headerAnimator = header.GetComponent<Animator>();
            // N0 gives group separators and no decimals, so a cost of 12500 shows as 12,500 under
            // a culture that groups with commas.
            _cost.text = gameTemplate.Cost.ToString("N0");
            _level = gameTemplate.GameLevel;
            if (_title != null)
                _title.text = gameTemplate.Title;
            if (_description != null)
            {
                _description.text = string.Format("{0} TURNS JACKPOT", gameTemplate.RoundNumber);
            }
            if (_prize != null)
            {
                // The starting prize is stored so the first Update sees no change and does not
                // start a tween.
                _prizeValue = Convert.ToInt32(gameTemplate.Win);
                SetPrize(_prizeValue);
            }
            // Passing false keeps the header's local layout values instead of its world position
            // when it moves under the icon container.
            header.transform.SetParent(_iconContainer.transform, false);

            // Assigned before TemplateChanged fires so handlers that read GameTemplate see the new
            // template.
            GameTemplate = gameTemplate;
            if (TemplateChanged != null)
            {
                TemplateChanged.Invoke(this, gameTemplate);
            }
        }

        private void SetPrize(int value)
        {
            _prize.text = value.ToString("N0");
        }

        public void Update()
        {
            var newPrizeValue = Convert.ToInt32(GameTemplate.Win);
            if (newPrizeValue == _prizeValue)
                return;

            if (_prizeTween == null)
            {
                SetPrize(newPrizeValue);
            }
            else
            {
                // The tween restarts from the old to the new value, e.g. 1,000 to 1,250;
                // _prizeValue moves to the target at once so the same change is not restarted next
                // frame.
                _prizeTween.Reset();
                _prizeTween.Setup(_prizeValue, newPrizeValue);
                _prizeTween.enabled = true;
            }
            _prizeValue = newPrizeValue;
        }

        public void Unlock()
        {
            // The padlock is unlocked only once; its Unlocked flag stops repeat calls on later
            // balance or level changes.
            if (_lock != null && !_lock.Unlocked)
            {
                _lock.Unlock();
            }
            _button.interactable = true;

            // isInitialized keeps SetBool from being called on an Animator that is not initialized
            // yet.
            if (_headerAnimator.isInitialized)
            {
                _headerAnimator.SetBool("Enable", true);
            }
        }

        public void Lock()
        {
            _button.interactable = false;
            if (_headerAnimator.isInitialized)
            {
                _headerAnimator.SetBool("Enable", false);
            }
            // Only the first Lock creates a padlock; later calls just disable the button and the
            // header state.
            if (_lock != null)
                return;
            // The padlock is parented to the card with its local values kept, activated, and its
            // child ConstantForce stored for wind.
            _lock = Instantiate(_lockPrefab).GetComponent<Lock>();
            _lock.transform.SetParent(transform, false);
            _lock.gameObject.SetActive(true);
            _lockForce = _lock.GetComponentInChildren<ConstantForce>();

            // Shows the required level that Setup took from the template.
            _lock.GetComponent<Lock>().SetLevel(_level);
        }

        /// <summary>
        /// Changes only interactable and leaves the header Animator as it is, unlike Lock and
        /// Unlock.
        /// </summary>
        public void TogglePlayButton(bool enable)
        {
            _button.interactable = enable;
        }

        public void DestroyLock()
        {
            if (_lock == null)
                return;

            // Dropping the force reference turns later ApplyWindForce calls into no-ops.
            _lockForce = null;
            Destroy(_lock.gameObject);
        }

        /// <summary>
        /// Does nothing while no padlock force is held.
        /// </summary>
        public void ApplyWindForce(Vector3 force)
        {
            if (_lockForce != null)
            {
                _lockForce.force = force;
            }
        }
    }
}
