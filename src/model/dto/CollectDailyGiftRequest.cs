/*
 * Request to collect a daily gift, holding a single gift token string under the JSON key
 * "gitfToken". The property and the get/set methods share the field, and equality compares the
 * token by string value.
 */
using Newtonsoft.Json;
using UnityEngine;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class CollectDailyGiftRequest : SerializableSFSType {

        public CollectDailyGiftRequest() {
        }

        public CollectDailyGiftRequest(string gitfToken) {
            this.gitfToken = gitfToken;
        }

        /// <summary>
        /// This key spelling is part of the wire format, and it is the attribute, not the C# name,
        /// that decides it.
        /// </summary>
        [JsonProperty("gitfToken")]
        public string GitfToken {
            get { return gitfToken; }
            set { gitfToken = value; }
        }


		private string gitfToken;
		public string getGitfToken() {
			return gitfToken;
		}
		public void setGitfToken(string value) {
			gitfToken = value;
		}

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((CollectDailyGiftRequest)obj);
        }

        protected bool Equals(CollectDailyGiftRequest other) {
            // String == compares content, so two separate requests with the same token text are
            // equal. Two null tokens are also equal.
            return gitfToken == other.gitfToken;
        }

        public override int GetHashCode() {
            unchecked {
                var hashCode = 0;
                hashCode = (hashCode * 397) ^ (gitfToken != null ? gitfToken.GetHashCode() : 0);

                return hashCode;
            }
        }
	}
}
