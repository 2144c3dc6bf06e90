/*
 * Fills in the in-game head-to-head description once, at registration, with the model's goal
 * score. Later changes to the goal score are not tracked.
 */
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.util;
using TMPro;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.gameplay.headtohead.components
{
    public class H2HIngameDescriptionMediator : Mediator
    {
        [Inject]
        public H2HIngameDescriptionView View { get; set; }

        [Inject]
        public IGameplayModel GameplayModel { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.SetPointsToWin(GameplayModel.GoalScore);
        }
    }
}
