/*
 * Chooses the state a head-to-head game enters at start: Turn when the gameplay model's current
 * player is the local user, otherwise Observe.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.view.gameplay.common;

namespace com.telrania.dice.legends.model.game.h2h
{
    public class HeadToHeadStartGameTrigger
    {
        [Inject]
        public IGameplayModel GameplayModel { set; get; }

        public State GetDestinationState()
        {
            return GameplayModel.CurrentPlayer.IsItMe ? State.Turn : State.Observe;
        }
    }
}
