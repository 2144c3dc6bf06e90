/*
 * Reply to a daily gift collection, holding a gift token string and an ErrorData result. Equality
 * compares the token by value and the result by reference, and hashing combines both.
 */
using Newtonsoft.Json;
using UnityEngine;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class CollectDailyGiftResponse : SerializableSFSType {

        public CollectDailyGiftResponse() {
        }

        /// <summary>
        /// Assigns the fields directly, bypassing the properties.
        /// </summary>
        public CollectDailyGiftResponse(string gitfToken, ErrorData result) {

            this.gitfToken = gitfToken;
            this.result = result;
        }

        [JsonProperty("gitfToken")]
        public string GitfToken {
            get { return gitfToken; }
            set { gitfToken = value; }
        }

        [JsonProperty("result")]
        public ErrorData Result {
            get { return result; }
            set { result = value; }
        }


		private string gitfToken;
		private ErrorData result;
		public string getGitfToken() {
			return gitfToken;
		}
		public void setGitfToken(string value) {
			gitfToken = value;
		}
		public ErrorData getResult() {
			return result;
		}
		public void setResult(ErrorData value) {
			result = value;
		}

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((CollectDailyGiftResponse)obj);
        }

        protected bool Equals(CollectDailyGiftResponse other) {
            // Requires equal token text and the same ErrorData instance, so results with equal
            // content in separate objects do not match.
            return gitfToken == other.gitfToken && ReferenceEquals(result, other.result);
        }

        public override int GetHashCode() {
            unchecked {
                var hashCode = 0;
                // Null fields contribute 0; for example, with a null token the hash is just the
                // result's hash code.
                hashCode = (hashCode * 397) ^ (gitfToken != null ? gitfToken.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (result != null ? result.GetHashCode() : 0);

                return hashCode;
            }
        }
	}
}
