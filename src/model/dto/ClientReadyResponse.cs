/*
 * Holds the server's client-ready reply, whose only field is an ErrorData result. The field is
 * reachable through a JSON-mapped property or through get/set methods. Equality and hashing use
 * that result by reference.
 */
using Newtonsoft.Json;
using UnityEngine;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class ClientReadyResponse : SerializableSFSType {

        public ClientReadyResponse() {
        }

        public ClientReadyResponse(ErrorData result) {
            this.result = result;
        }

        [JsonProperty("result")]
        public ErrorData Result {
            get { return result; }
            set { result = value; }
        }


		private ErrorData result;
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
            return Equals((ClientReadyResponse)obj);
        }

        protected bool Equals(ClientReadyResponse other) {
            // Two replies are equal only when both hold the same ErrorData instance or both hold
            // null.
            return ReferenceEquals(result, other.result);
        }

        public override int GetHashCode() {
            unchecked {
                var hashCode = 0;
                hashCode = (hashCode * 397) ^ (result != null ? result.GetHashCode() : 0);

                return hashCode;
            }
        }
	}
}
