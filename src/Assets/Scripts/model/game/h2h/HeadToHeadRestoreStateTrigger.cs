/*
 * Picks the gameplay state to resume in from the room's GAME_STATUS variable, the opponent proxy
 * and the current player's farkle check. Preparing statuses lead to Matchmaking or Entrance, a
 * started game leads to Farkle, Turn or Observe, and a finished or unrecognised status leads to
 * Finish.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.gameplay.common;

namespace com.telrania.dice.legends.Assets.Scripts.model.game.h2h
{
    public class HeadToHeadRestoreStateTrigger
    {
        [Inject]
        public IGameplayModel GameplayModel { set; get; }

        [Inject(PlayerType.Opponent)]
        public ISfsUserProxy<GameUserVariable> OpponentProxy { set; get; }

        [Inject]
        public ISfsRoomProxy<GameRoomVariable> RoomModel { set; get; }

        public State GetDestinationState()
        {
            var gameStatus = RoomModel.GetVariable<GameStatus>(GameRoomVariable.GAME_STATUS);
            switch (gameStatus)
            {
                case GameStatus.PREPARE:
                case GameStatus.WAIT_CLIENT_READY:
                case GameStatus.PREPARE_STARTED:
                    // With no opponent user set, the match is still being found; once an opponent
                    // is set, the game resumes at Entrance.
                    return OpponentProxy.User == null ? State.Matchmaking : State.Entrance;
                case GameStatus.STARTED:
                    // Only the local player's turn can resume at Farkle or Turn; any other current
                    // player means watching.
                    if (GameplayModel.CurrentPlayer.IsItMe)
                    {
                        return GameplayModel.IsFarkle() ? State.Farkle : State.Turn;
                    }
                    return State.Observe;
                case GameStatus.FINISH:
                    return State.Finish;
                // Any other status is logged as a warning and treated as finished, so a
                // destination state is still returned.
                default:
                    DlLogger.Log(DlLogger.LogLevel.Warning, DlLogger.LogCategory.Gameplay, "Uhandled game state " + gameStatus);
                    return State.Finish;
            }
        }
    }
}
