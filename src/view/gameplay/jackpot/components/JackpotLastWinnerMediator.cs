/*
 * Fills the last-winner panel from the room's JACKPOT_LAST_WINNER variable. It reads the variable
 * on room join and again whenever AnotherUserWinJackpot fires. It then passes name, time and score
 * to the view and loads the winner's image through the user service.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.view.gameplay.common;
using Sfs2X.Entities.Data;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.jackpot.components 
{
    public class JackpotLastWinnerMediator : EventMediator
    {
        [Inject]
        public IUserService UserService { get; set; }

        [Inject]
        public IGameplayModel GameplayModel { get; set; }

        [Inject]
        public ISfsRoomProxy<GameRoomVariable> RoomModel { get; set; }

        [Inject]
        public JackpotLastWinner View { get; set; }

        [Inject]
        public GameplaySignal.AnotherUserWinJackpot AnotherPlayerWinJackpot { get; set; }
        
        public override void OnRegister()
        {
            GameplayModel.JoinGameplayRoom += UpdateLastWinner;
            AnotherPlayerWinJackpot.AddListener(UpdateLastWinner);
        }

        public override void OnRemove()
        {
            GameplayModel.JoinGameplayRoom -= UpdateLastWinner;
            AnotherPlayerWinJackpot.RemoveListener(UpdateLastWinner);
        }

        public void UpdateLastWinner()
        {
            SFSArray sfsLastWinner = RoomModel.GetVariable<SFSArray>(GameRoomVariable.JACKPOT_LAST_WINNER);
            // No variable yet means no winner, so the view keeps its placeholder.
            if (sfsLastWinner == null)
            {
                return;
            }

            // The first element of the array holds the winner record.
            LastWinner lastWinner = (LastWinner)sfsLastWinner.GetClass(0);
            View.SetPlayerInfo(lastWinner.FirstName, lastWinner.Date, lastWinner.Score);
            // An empty image reference sends null to the view without a request; otherwise the
            // user service calls View.SetImage with the loaded texture.
            if (string.IsNullOrEmpty(lastWinner.UserImage))
            {
                View.SetImage(null);
            }
            else
            {
                UserService.GetUserImage(lastWinner.UserImage, View.SetImage);
            }
        }
    }
}
