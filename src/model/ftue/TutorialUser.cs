/*
 * Implements the SmartFoxServer client User type using plain settable properties for identity,
 * player number, role flags and the user manager. Every room, privilege and user-variable method
 * throws NotSupportedException. Code given this object can read and write the properties but must
 * not call any of those methods.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Exceptions;

namespace com.telrania.dice.legends.model.ftue
{
    public class TutorialUser : User
    {
        /// <summary>
        /// Room-scoped player ids are not tracked; the PlayerId property is the only stored id.
        /// </summary>
        public int GetPlayerId(Room room)
        {
            throw new NotSupportedException();
        }

        public void SetPlayerId(int id, Room room)
        {
            throw new NotSupportedException();
        }

        public void RemovePlayerId(Room room)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The role checks throw instead of deriving a result from PrivilegeId, so callers must
        /// read PrivilegeId directly.
        /// </summary>
        public bool IsGuest()
        {
            throw new NotSupportedException();
        }

        public bool IsStandardUser()
        {
            throw new NotSupportedException();
        }

        public bool IsModerator()
        {
            throw new NotSupportedException();
        }

        public bool IsAdmin()
        {
            throw new NotSupportedException();
        }

        public bool IsPlayerInRoom(Room room)
        {
            throw new NotSupportedException();
        }

        public bool IsSpectatorInRoom(Room room)
        {
            throw new NotSupportedException();
        }

        public bool IsJoinedInRoom(Room room)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// None of the variable methods store anything: setting throws just like reading, so no
        /// user variable is ever kept here.
        /// </summary>
        public List<UserVariable> GetVariables()
        {
            throw new NotSupportedException();
        }

        public UserVariable GetVariable(string varName)
        {
            throw new NotSupportedException();
        }

        public void SetVariable(UserVariable userVariable)
        {
            throw new NotSupportedException();
        }

        public void SetVariables(ICollection<UserVariable> userVaribles)
        {
            throw new NotSupportedException();
        }

        public bool ContainsVariable(string name)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Each auto-property holds exactly what was assigned, and defaults to zero, null or false
        /// until it is set.
        /// </summary>
        public int Id { get; set; }
        public string Name { get; set; }
        public int PlayerId { get; set; }
        public bool IsPlayer { get; set; }
        public bool IsSpectator { get; set; }
        public int PrivilegeId { get; set; }
        /// <summary>
        /// Nothing here fills in the manager; it stays null unless it is assigned.
        /// </summary>
        public Sfs2X.Entities.Managers.IUserManager UserManager { get; set; }
        public bool IsItMe { get; set; }
        /// <summary>
        /// Starts out null, so a dictionary must be assigned before entries can be added.
        /// </summary>
        public Dictionary<string, object> Properties { get; set; }
        public Vec3D AOIEntryPoint { get; set; }
    }
}
