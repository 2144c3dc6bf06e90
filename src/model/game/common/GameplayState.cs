/*
 * Wraps a Stateless state machine for gameplay and tracks which customizable assets are still
 * loading. Every transition is logged and zeroes StateTime. Update adds the frame time to
 * StateTime and fires ExitTime whenever the current state permits it. The pending set starts with
 * the local player's dice, and each dice-loaded signal removes an entry; once the set is empty,
 * LoadingComplete fires. ObserveSignals must run after injection, and Dispose detaches the
 * listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.gameplay.common;
using Stateless;
using UnityEngine;

namespace com.telrania.dice.legends.model.game.common
{
    public abstract class GameplayState : IGameplayState
    {
        /// <summary>
        /// Default struct equality compares Owner and Type, so a freshly built key matches the
        /// stored entry in the HashSet.
        /// </summary>
        public struct CustomizableAsset
        {
            public readonly PlayerType Owner;
            public readonly ItemType Type;

            public CustomizableAsset(PlayerType owner, ItemType type)
            {
                Owner = owner;
                Type = type;
            }
        }
        protected HashSet<CustomizableAsset> LoadingAssets;

        protected GameplayState(State initialState)
        {
            // Only the local player's dice start as pending, so opponent dice never block
            // LoadingComplete.
            LoadingAssets =
                new HashSet<CustomizableAsset>
                {
                    new CustomizableAsset(PlayerType.Me, ItemType.DICE)
                };
            StateMachine = new StateMachine<State, Trigger>(initialState);
            // Both handlers run on every transition, reentries included.
            StateMachine.OnTransitioned(LogTransition);
            StateMachine.OnTransitioned(ResetStateTime);
        }

        [Inject]
        public GameplaySignal.DiceAssetsLoaded DiceAssetsLoadedSignal { get; set; }
        protected float StateTime { get; private set; }
        protected StateMachine<State, Trigger> StateMachine
        {
            get; private set;
        }

        private static void LogTransition(StateMachine<State, Trigger>.Transition transition)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Gameplay,
                $"Gameplay state transition {transition.Source}->{transition.Destination}. Trigger: {transition.Trigger}");
        }
        private void ResetStateTime(StateMachine<State, Trigger>.Transition transition)
        {
            StateTime = 0f;
        }

        public void Update(float deltaTime)
        {
            StateTime += deltaTime;
            // Stateless throws on a trigger the current state does not permit, so the check lets
            // states without ExitTime ignore the per-frame call.
            if (StateMachine.CanFire(Trigger.ExitTime))
            {
                StateMachine.Fire(Trigger.ExitTime);

            }
        }

        public void Fire(Trigger trigger)
        {
            StateMachine.Fire(trigger);
        }

        public bool CanFire(Trigger trigger)
        {
            return StateMachine.CanFire(trigger);
        }

        public bool IsInState(State state)
        {
            return StateMachine.IsInState(state);
        }

        public StateMachine<State, Trigger>.StateConfiguration Configure(State state)
        {
            return StateMachine.Configure(state);
        }

        /// <summary>
        /// Runs after injection, when DiceAssetsLoadedSignal has been assigned.
        /// </summary>
        [PostConstruct]
        public void ObserveSignals()
        {
            DiceAssetsLoadedSignal.AddListener(HandleDiceAssetLoaded);
        }

        public void Dispose()
        {
            DiceAssetsLoadedSignal.RemoveListener(HandleDiceAssetLoaded);
        }

        private void HandleDiceAssetLoaded(model.user.api.IUserModel user,
            Assets.Scripts.view.gameplay.common.GameplayDiceAsset asset)
        {
            // The asset is ignored; only whether the user is the local player picks the owner.
            HandleDiceAssetLoaded(user.User.IsItMe ? PlayerType.Me : PlayerType.Opponent, ItemType.DICE);
        }

        private void HandleDiceAssetLoaded(PlayerType owner, ItemType itemType)
        {
            LoadingAssets.Remove(new CustomizableAsset(owner, itemType));

            // Removing an absent entry changes nothing, but this check still runs, so a later
            // opponent load with the set already empty fires LoadingComplete again.
            if (!LoadingAssets.Any())
            {
                StateMachine.Fire(Trigger.LoadingComplete);
            }
        }
    }

}
