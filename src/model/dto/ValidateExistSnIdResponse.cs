using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace com.telrania.dice.legends.model.dto {
    /// <summary>
    /// A class for ValidateExistSnIdResponse.
    /// </summary>
    public class ValidateExistSnIdResponse : SerializableSFSType {

        /// <summary>
        /// User id's which exists.
        /// (actually only found id's will be sent.
        /// -1 if id found in other platform
        /// 0 if other users found
        /// {'snPrefix+socialNetworkType'+'snId':userId}
        /// </summary>
        private Hashtable snIds;

        public ValidateExistSnIdResponse() {

        }

        /// <summary>
        /// The table is stored as passed, so later changes by the caller show through getSnIds.
        /// </summary>
        public ValidateExistSnIdResponse(Hashtable snIds) {
            this.snIds = snIds;
        }

        [JsonProperty("snIds")]
        public Dictionary<string, int> SnIds {
            get {
                // Returns null when snIds is null; throws when a key is not a string or a value is
                // not a boxed int; a long value would fail the unbox.
                if (snIds == null) return null;
                return snIds.Cast<DictionaryEntry>().ToDictionary(e => (string) e.Key, e => (int) e.Value);
            }
            set {
                // new Hashtable(null) throws, so null cannot be assigned through this property.
                snIds = new Hashtable(value);
            }
        }

        public Hashtable getSnIds() {
            return snIds;
        }

        public void setSnIds(Hashtable value) {
            snIds = value;
        }



        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((ValidateExistSnIdResponse) obj);
        }

        protected bool Equals(ValidateExistSnIdResponse other) {
            // The tables are compared by reference, not by content.
            return snIds == other.snIds;
        }

        public override int GetHashCode() {
            var hashCode = 0;
            hashCode = (hashCode*397) ^ (snIds != null ? snIds.GetHashCode() : 0);
            return hashCode;
        }

    }
}
