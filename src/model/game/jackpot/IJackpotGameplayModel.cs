/*
 * Extends the gameplay model with a jackpot amount held as a double, a setter for it, and a change
 * event that carries a double.
 */
using System;
using com.telrania.dice.legends.model.game.api;

namespace com.telrania.dice.legends.model.game.jackpot
{
    public interface IJackpotGameplayModel : IGameplayModel
    {
        event Action<double> JackpotChanged;
        double CurrentJackpot { get; }
        void SetJackpot(double jackpot);
    }
}
