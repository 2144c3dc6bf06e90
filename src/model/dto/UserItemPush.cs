/*
 * Delta update wrapping an untyped ArrayList of UserItem objects. The Items property converts on
 * every access: reading casts each element into a new List, and writing copies the sequence into a
 * new ArrayList. getItems and setItems pass the stored ArrayList itself.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace com.telrania.dice.legends.model.dto {
    /**
     * Delta update for the user item collection
     */
    public class UserItemPush : SerializableSFSType {


        /// <summary>
        /// Delta items of user item
        /// </summary>
        private ArrayList items;

        public UserItemPush() {

        }

        public UserItemPush(ArrayList items) {
            this.items = items;
        }

        [JsonProperty("items")]
        public IEnumerable<UserItem> Items {
            get {
                // ToList enumerates at once, so an element that is not a UserItem throws
                // InvalidCastException on this read. A null list stays null rather than becoming
                // empty.
                return (items == null) ? null : items.Cast<UserItem>().ToList();
            }
            set {
                items = (value == null) ? null : new ArrayList(value.ToList<UserItem>());
            }
        }

        public ArrayList getItems() {
            return items;
        }

        public void setItems(ArrayList value) {
            items = value;
        }


        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((UserItemPush) obj);
        }

        protected bool Equals(UserItemPush other) {
            // Lists compare by reference, so two pushes are equal only when they share one
            // ArrayList. Content is not compared, and assigning through Items always stores a
            // fresh copy.
            return items == other.items;
        }

        public override int GetHashCode() {
            var hashCode = 0;
            hashCode = (hashCode*397) ^ (items != null ? items.GetHashCode() : 0);
            return hashCode;
        }

    }
}
