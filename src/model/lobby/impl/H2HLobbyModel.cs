/*
 * Holds the head-to-head opponent and gameplay room. SetOpponent raises OpponentChanged only when
 * the new model is a different reference.
 */
using System;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.user.api;
using Sfs2X.Entities;

namespace com.telrania.dice.legends.model.lobby.impl
{
    public class H2HLobbyModel : IH2HLobbyModel
    {
        public event Action<IUserModel> OpponentChanged;
 
        public IUserModel Opponent { get; private set; }
        public Room GameplayRoom { get; set; }

        public void SetOpponent(IUserModel model)
        {
            // Reference comparison, since == on an interface type is not overloaded.
            if(Opponent == model)
            {
                return;
            }
            Opponent = model;
            if(OpponentChanged != null)
            {
                OpponentChanged(model);
            }
        }
    }
}
