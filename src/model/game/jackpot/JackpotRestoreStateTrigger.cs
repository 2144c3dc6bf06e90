/*
 * Maps the local player's server-side GAME_STATUS to the jackpot state that Restore should jump
 * to. Preparation statuses go to Entrance. STARTED goes to Farkle or Turn depending on the model's
 * IsFarkle. FINISH goes to Finish.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.gameplay.common;

namespace com.telrania.dice.legends.model.game.jackpot
{
    public class JackpotRestoreStateTrigger
    {
        [Inject]
        public IGameplayModel GameplayModel { get; set; }

        [Inject(PlayerType.Me)]
        public ISfsUserProxy<GameUserVariable> PlayerProxy { get; set; }

        public State GetDestinationState()
        {
            var status = PlayerProxy.GetVariable<GameStatus>(GameUserVariable.GAME_STATUS);
            switch (status)
            {
                case GameStatus.PREPARE:
                case GameStatus.WAIT_CLIENT_READY:
                case GameStatus.PREPARE_STARTED:
                    return State.Entrance;
                case GameStatus.STARTED:
                    return GameplayModel.IsFarkle() ? State.Farkle : State.Turn;
                case GameStatus.FINISH:
                    return State.Finish;
                // An unknown status is logged as a warning and treated as finished, so a restore
                // always yields some state.
                default:
                    DlLogger.Log(DlLogger.LogLevel.Warning, DlLogger.LogCategory.Gameplay, "Uhandled game state " + status);
                    return State.Finish;
            }
        }
    }
}
