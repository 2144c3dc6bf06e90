/*
 * Game server connection layered on IRemoteService and the Sfs2X client types. It logs in with a
 * user id and a login command, logs out, and hands out an extension proxy per service type. It
 * pushes user and room variable changes, lists joined rooms, and can leave a room, remove a user
 * or kill the connection. Its events report variable changes along with the changed names, login
 * and logout, config loading, room joins, users entering or leaving rooms, and connection or
 * socket trouble.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace com.telrania.dice.legends.service.network.api
{
    public interface IGameServer : IRemoteService
    {
        event Action<Room, IEnumerable<string>> RoomVariableChanged;
        event Action<User, IEnumerable<string>> UserVariableChanged;
        event Action LogoutSuccess;
        /// <summary>
        /// Carries an integer, while LoginSuccess and LogoutSuccess carry nothing.
        /// </summary>
        event Action<int> LoginFail;
        event Action LoadConfigSuccess;
        event Action LoadConfigFail;
        event Action LoginSuccess;
        event Action<Room> JoinRoomSuccess;
        event Action<Room> JoinRoomFail;
        event Action<Room, User> UserEnterRoom;
        event Action<Room, User> UserExitRoom;
        event Action ConnectionIssue;
        event Action SocketError;

        bool IsLoggedIn { get; }
        User MySelf { get; }

        ISfsExtensionProxy GetExtensionProxy(ServiceType service);


        void Login(string userId, LoginCommand loginCommand);
        void Logout();

        /// <summary>
        /// The string sequence names which of the user's variables to push, the same shape
        /// UserVariableChanged reports.
        /// </summary>
        void SendUserVariableChanges(IEnumerable<string> variableNames, User user);
        void SendRoomVariableChanges(IEnumerable<string> variableNames, Room room);

        IList<Room> JoinedRooms { get; }

        void RemoveUser(User user);
        void LeaveRoom(int roomId);
        void KillConnection();
    }
}
