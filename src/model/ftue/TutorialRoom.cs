/*
 * Implements the Sfs2X Room interface as an in-memory room for the tutorial. Players and room
 * variables are kept in a list and a dictionary. ContainsUser, GetUserByName, GetVariables,
 * SetVariables, ContainsVariable and Merge throw NotSupportedException, and the remaining
 * properties are plain settable values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities;
using Sfs2X.Entities.Managers;
using Sfs2X.Entities.Variables;

namespace com.telrania.dice.legends.model.ftue
{
    public class TutorialRoom : Room
    {
        #region Constructor

        /// <summary>
        /// Only Variables and PlayerList are created; UserList, SpectatorList, Properties and
        /// RoomManager stay null until assigned.
        /// </summary>
        public TutorialRoom()
        {
            Variables = new Dictionary<string, RoomVariable>();
            PlayerList = new List<User>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// AddUser and RemoveUser change PlayerList only and leave UserCount as it is.
        /// </summary>
        public void AddUser(User user)
        {
            PlayerList.Add(user);
        }

        public void RemoveUser(User user)
        {
            PlayerList.Remove(user);
        }

        public bool ContainsUser(User user)
        {
            throw new NotSupportedException();
        }

        public User GetUserByName(string name)
        {
            throw new NotSupportedException();
        }

        public User GetUserById(int id)
        {
            // First throws InvalidOperationException when no player has the id.
            return PlayerList.First(p => p.Id == id);
        }

        public RoomVariable GetVariable(string name)
        {
            RoomVariable value;
            // A missing name yields null instead of throwing.
            return Variables.TryGetValue(name, out value) ? value : null;
        }

        public List<RoomVariable> GetVariables()
        {
            throw new NotSupportedException();
        }

        public void SetVariable(RoomVariable roomVariable)
        {
            // Keyed by the variable's Name, so a variable with an existing name replaces the old
            // one.
            Variables[roomVariable.Name] = roomVariable;
        }

        public void SetVariables(ICollection<RoomVariable> roomVariables)
        {
            throw new NotSupportedException();
        }

        public bool ContainsVariable(string name)
        {
            throw new NotSupportedException();
        }

        public void Merge(Room anotherRoom)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Properties

        public int Id { get; set; }

        public string Name { get; set; }

        public string GroupId { get; set; }

        public bool IsJoined { get; set; }

        public bool IsGame { get; set; }

        public bool IsHidden { get; set; }

        public bool IsPasswordProtected { get; set; }

        public bool IsManaged { get; set; }

        public int UserCount { get; set; }

        public int MaxUsers { get; set; }

        public int SpectatorCount { get; set; }

        public int MaxSpectators { get; set; }

        public int Capacity { get; set; }

        public List<User> UserList { get; set; }

        public List<User> PlayerList { get; set; }

        public List<User> SpectatorList { get; set; }

        public Hashtable Properties { get; set; }

        public IRoomManager RoomManager { get; set; }

        public IDictionary<string, RoomVariable> Variables { get; set; }

        #endregion
    }
}
