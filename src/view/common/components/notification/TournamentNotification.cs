/*
 * Tournament result widget. Setup casts the payload, keeps its game template and writes the title
 * and the prize. It then sets the Animator's "IsWin" flag, fires its "Show" trigger and raises
 * SettedUp. A listener such as TournamentNotificationMediator uses that event and GameTemplate to
 * load the template icon, which arrives through SetIcon.
 */
using System;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common.widgets;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

namespace com.telrania.dice.legends.view.common.components.notification
{
    [RequireComponent(typeof(Animator))]
    public class TournamentNotification : View, IWidget
    {
        [SerializeField]
        private RectTransform _iconContainer;
        [SerializeField]
        private TextMeshProUGUI _tournamentTitle;
        [SerializeField]
        private TextMeshProUGUI _prize;

        public event Action SettedUp;
        /// <summary>
        /// Null until Setup runs, so a non-null value tells a late listener that setup has already
        /// happened.
        /// </summary>
        public GameTemplate GameTemplate { get; private set; }
        
        private Animator _animator;

        protected override void Awake()
        {
            base.Awake();
            // Setup uses this Animator, so Awake must have run before Setup is called;
            // RequireComponent guarantees the component exists.
            _animator = GetComponent<Animator>();
        }

        public void Setup(object data)
        {
            var notification = (com.telrania.dice.legends.service.notification.impl.notification.TournamentResultNotification) data;

            GameTemplate = notification.GameTemplate;
            _tournamentTitle.text = notification.GameTemplate.Title;
            // Formatted with group separators and no decimals, e.g. 5000 becomes "5,000" under an
            // English culture.
            _prize.text = notification.Prize.ToString("N0");
            _animator.SetBool("IsWin", notification.IsWin);
            _animator.SetTrigger("Show");

            if (SettedUp == null) return;
            SettedUp();
        }

        public void SetIcon(GameObject iconPrefab)
        {
            var icon = Instantiate(iconPrefab);
            // Passing false keeps the icon prefab's local position, rotation and scale relative to
            // the container instead of preserving its world placement.
            icon.transform.SetParent(_iconContainer, false);
        }
    }
}
