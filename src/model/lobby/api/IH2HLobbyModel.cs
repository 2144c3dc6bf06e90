/*
 * Holds the head-to-head opponent as a user model, with a setter and a change event that passes a
 * user model.
 */
using System;
using com.telrania.dice.legends.model.user.api;

namespace com.telrania.dice.legends.model.lobby.api
{
    public interface IH2HLobbyModel
    {
        event Action<IUserModel> OpponentChanged;
        IUserModel Opponent { get; }

        void SetOpponent(IUserModel model);
    }
}
