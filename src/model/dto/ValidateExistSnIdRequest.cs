/*
 * Request listing social-network ids to check for existing accounts, stored in an untyped
 * ArrayList. The SnIds property copies on every access: reading casts each element to string into
 * a new List, writing copies the sequence into a new ArrayList, and null stays null both ways.
 * getSnIds and setSnIds share the stored list without copying.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace com.telrania.dice.legends.model.dto {
    /// <summary>
    /// A class for ValidateExistSnIdRequest.
    /// </summary>
    public class ValidateExistSnIdRequest : SerializableSFSType {

        /// <summary>
        /// collection of sn id prefixed with sn prefix.
        /// sn id prefix = this.snPrefix+this.socialNetworkType
        /// </summary>
        private ArrayList snIds;

        public ValidateExistSnIdRequest() {

        }

        public ValidateExistSnIdRequest(ArrayList snIds) {
            this.snIds = snIds;
        }

        [JsonProperty("snIds")]
        public IEnumerable<string> SnIds {
            get {
                // ToList enumerates immediately, so an element that is not a string throws
                // InvalidCastException here. Null elements pass the cast unchanged.
                return (snIds == null) ? null : snIds.Cast<string>().ToList();
            }
            set {
                snIds = (value == null) ? null : new ArrayList(value.ToList<string>());
            }
        }

        public ArrayList getSnIds() {
            return snIds;
        }

        public void setSnIds(ArrayList value) {
            snIds = value;
        }


        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((ValidateExistSnIdRequest) obj);
        }

        protected bool Equals(ValidateExistSnIdRequest other) {
            // The lists are compared by reference. Equal contents held in separate ArrayLists make
            // two requests unequal.
            return snIds == other.snIds;
        }

        public override int GetHashCode() {
            var hashCode = 0;
            hashCode = (hashCode*397) ^ (snIds != null ? snIds.GetHashCode() : 0);
            return hashCode;
        }

    }
}
