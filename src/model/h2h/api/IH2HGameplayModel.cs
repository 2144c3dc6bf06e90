/*
 * Extends the gameplay model so an opponent can be set from an Sfs2X user, with an event carrying
 * a player model for the connected opponent.
 */
using System;
using com.telrania.dice.legends.model.game.api;
using Sfs2X.Entities;

namespace com.telrania.dice.legends.model.h2h.api
{
    public interface IH2HGameplayModel : IGameplayModel
    {
        event Action<IPlayerModel> OpponentConnected;
        void SetOpponent(User user);
    }
}
