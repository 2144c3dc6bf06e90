/*
 * Acts as the scene root of the gameplay context and exposes the table view and popup asset
 * registry that the context binds. Unity's per-frame Update is passed on as the EngineTick event
 * carrying the frame time. Animator events arrive through FireAnimatorEvent and are raised as
 * AnimationComplete. When the injected ConnectionLost signal fires, the view dispatches
 * ReconnectGameServerCommand through the context dispatcher.
 */
using System;
using com.telrania.dice.legends.controller.network;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.gameplay.components;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using com.telrania.dice.legends.service.network.api;

namespace com.telrania.dice.legends.view.gameplay.common
{
    public class GameplayContextView : ContextView, IGameplayContextView
    {
        [SerializeField]
        private TableView _tableView;

        [SerializeField]
        private AssetRegistry _popupAssetRegistry;

        [SerializeField]
        protected ContextMenuView _dropdownMenu;

        public event Action<float> EngineTick;
        public event Action AnimationComplete;

        [Inject]
        public IWatchDogService WatchDog { get; set; }

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher Dispatcher { get; set; }

        [Inject]
        public ApplicationSignal.ConnectionLost ConnectionLost { get; set; }
        
        public Transform Transform => transform;

        public AssetRegistry PopupAssetRegistry => _popupAssetRegistry;

        public TableView TableView => _tableView;

        /// <summary>
        /// This needs ConnectionLost to be injected already; the listener added here is removed in
        /// OnDestroy.
        /// </summary>
        protected virtual void Start()
        {
            _dropdownMenu.ToggleSignButton(false);
            ConnectionLost.AddListener(Reconnect);
        }

        protected override void OnDestroy()
        {
            ConnectionLost.RemoveListener(Reconnect);
            base.OnDestroy();
        }

        private void Reconnect()
        {
            Dispatcher.Dispatch(typeof(ReconnectGameServerCommand));
        }

        public void Update()
        {
            // The null check skips the call when no handler has subscribed.
            if (EngineTick != null)
            {
                EngineTick(Time.deltaTime);
            }
        }

        /// <summary>
        /// Only AnimationComplete is handled. Any other value, for example an integer cast to the
        /// enum, throws ArgumentOutOfRangeException.
        /// </summary>
        public void FireAnimatorEvent(AnimatorEventType evt)
        {
            switch (evt)
            {
                case AnimatorEventType.AnimationComplete:
                    if (AnimationComplete != null)
                    {
                        AnimationComplete();
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException("evt", evt, null);
            }
        }

        public enum AnimatorEventType
        {
            AnimationComplete
        }
    }
}
