/*
 * Links the intro card to the head-to-head model. On registration it shows the local user and the
 * goal score. Each OpponentConnected event then fills in the opponent's side of the card. When the
 * context view reports that its animation is complete, the game is started and the card's
 * GameObject is destroyed. OnRemove drops both subscriptions.
 */
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.model.h2h.api;
using com.telrania.dice.legends.model.user;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.gameplay.common;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.headtohead.components
{
    public class H2HEntranceMediator : EventMediator
    {
        [Inject]
        public IH2HGameplayModel GameplayModel { get; set; }

        [Inject]
        public IUserModel UserModel { get; set; }

        [Inject]
        public H2HEntrance View { get; set; }

        [Inject]
        public IGameplayContextView ContextView { get; set; }

        public override void OnRegister()
        {
            // SetSelf subscribes the card to the user's image changes, and the card removes that
            // subscription in its own OnDestroy.
            View.SetSelf(UserModel);
            View.SetPointsToWin(GameplayModel.GoalScore);

            GameplayModel.OpponentConnected += OnOpponentConnected;

            ContextView.AnimationComplete += OnAnimationComplete;
        }

        public override void OnRemove()
        {
            GameplayModel.OpponentConnected -= OnOpponentConnected;
            ContextView.AnimationComplete -= OnAnimationComplete;
        }

        private void OnOpponentConnected(IPlayerModel playerModel)
        {
            View.SetOpponent(playerModel.UserModel);
        }

        private void OnAnimationComplete()
        {
            // The game is started before the card is destroyed, so the intro only goes away after
            // play has begun.
            GameplayModel.StartGame();
            Destroy(View.gameObject);
        }
    }
}
