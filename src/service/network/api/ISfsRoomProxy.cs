/*
 * Variable proxy bound to a settable Sfs2X room, with events for users entering and leaving and a
 * lookup of a user by integer player id.
 */
using System;
using Sfs2X.Entities;

namespace com.telrania.dice.legends.service.network.api
{
    public interface ISfsRoomProxy<TVariable> : IRemoteVariableProxy<TVariable>
    {
        event Action<User> UserEnterRoom;
        event Action<User> UserExitRoom;

        Room Room { get; set; }
        User GetUser(int playerId);
    }
}
