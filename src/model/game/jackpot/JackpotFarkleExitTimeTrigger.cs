/*
 * Decides when and where a jackpot Farkle may end on ExitTime: the guard needs enough time spent
 * in the state, and the destination depends on whether the server has finished the game.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.view.gameplay.common;

namespace com.telrania.dice.legends.model.game.jackpot
{
    public class JackpotFarkleExitTimeTrigger
    {
        [Inject(PlayerType.Me)]
        public ISfsUserProxy<GameUserVariable> PlayerProxy { get; set; }

        [Inject(GameplaySettings.FarkleExitTime)]
        public float ExitTime { get; set; }

        public State GetDestinationState()
        {
            return PlayerProxy.GetVariable<GameStatus>(GameUserVariable.GAME_STATUS) == GameStatus.FINISH ?
                State.Finish : State.Turn;
        }

        /// <summary>
        /// Returns true once stateTime reaches ExitTime; with ExitTime 2.0, a stateTime of 1.9
        /// blocks the transition and 2.0 allows it.
        /// </summary>
        public bool Guard(float stateTime)
        {
            return stateTime >= ExitTime;
        }
    }
}
