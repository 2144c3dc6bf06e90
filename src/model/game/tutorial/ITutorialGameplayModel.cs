/*
 * Extends the gameplay model with a call that rolls a given sequence of die values and a call that
 * collects dice.
 */
using System.Collections.Generic;
using com.telrania.dice.legends.model.game.api;

namespace com.telrania.dice.legends.model.game.tutorial
{
    public interface ITutorialGameplayModel : IGameplayModel {
        void RollDice(IEnumerable<int> dice);
        void CollectDice();
    }
}
