/*
 * Chooses where CollectDice leads in jackpot mode: Finish once the local player's server-side
 * GAME_STATUS is FINISH, otherwise back to Turn.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.view.gameplay.common;

namespace com.telrania.dice.legends.model.game.jackpot
{
    public class JackpotCollectDiceTrigger
    {
        [Inject(PlayerType.Me)]
        public ISfsUserProxy<GameUserVariable> PlayerProxy { get; set; }

        public State GetDestinationState()
        {
            return PlayerProxy.GetVariable<GameStatus>(GameUserVariable.GAME_STATUS) == GameStatus.FINISH ? 
                State.Finish : State.Turn;
        }
    }
}
