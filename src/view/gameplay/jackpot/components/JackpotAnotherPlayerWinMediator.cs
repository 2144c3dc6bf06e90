/*
 * Listens to the game room's JACKPOT_LAST_WINNER variable. On each change it fills
 * JackpotAnotherPlayerWin with the winner's name, the room's current JACKPOT_BALANCE, and an
 * avatar that loads asynchronously. The handler is added in OnRegister and removed in OnRemove
 * with the same method group, so it stops firing once the mediator is removed.
 */
using System;
using Sfs2X.Entities.Data;
using strange.extensions.mediation.impl;
using UnityEngine;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.jackpot;
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.view.gameplay.common;


namespace com.telrania.dice.legends.view.gameplay.jackpot.components
{
    public class JackpotAnotherPlayerWinMediator : EventMediator
    {
        [Inject]
        public JackpotAnotherPlayerWin View { get; set; }

        [Inject]
        public ISfsRoomProxy<GameRoomVariable> RoomModel { get; set; }

        [Inject]
        public IJackpotGameplayModel GameplayModel { get; set; }

        [Inject]
        public IGameplayContextView ContextView { get; set; }

        [Inject]
        public IUserService UserService { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            RoomModel.AddVariableChangedHandler<SFSArray>(GameRoomVariable.JACKPOT_LAST_WINNER, OnAnotherPlayerWin);
        }

        public override void OnRemove()
        {
            RoomModel.RemoveVariableChangedHandler<SFSArray>(GameRoomVariable.JACKPOT_LAST_WINNER, OnAnotherPlayerWin);
        }

        void OnAnotherPlayerWin(SFSArray variable)
        {
            // The winner record is the first element of the SFSArray, cast to LastWinner.
            var lastWinner = (LastWinner) variable.GetClass(0);
            View.SetPayload(lastWinner.FirstName, RoomModel.GetVariable<double>(GameRoomVariable.JACKPOT_BALANCE));

            // With no image reference, the view gets a null texture straight away instead of
            // waiting on UserService.
            if (String.IsNullOrEmpty(lastWinner.UserImage))
            {
                View.SetImage(null);
            }
            else
            {
                UserService.GetUserImage(lastWinner.UserImage, UserImageLoaded);
            }
        }

        private void UserImageLoaded(Texture2D texture)
        {
            // The image can arrive after the view is destroyed; Unity's == operator treats a
            // destroyed object as null.
            if (View == null)
                return;

            View.SetImage(texture);
        }
    }
}
