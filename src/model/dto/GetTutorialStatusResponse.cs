/*
 * Carries a single status string, exposed as the JSON property "status" and through get/set
 * methods on the same field. Equality compares the strings by value, and the hash is the string's
 * hash, or 0 when it is null.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
    public class GetTutorialStatusResponse : SerializableSFSType
    {
        private string status;

		public GetTutorialStatusResponse () {}

		public GetTutorialStatusResponse (string status)
        {
            this.status = status;
        }

        [JsonProperty("status")]
		public string Status {
			get {
                return status;
            }

			set
			{
                status = value;
			}
		}

		public string getStatus()
		{
            return status;
		}

		public void setStatus(string value)
        {
			status = value;
		}

		public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) {
                return false;
            }
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            if (obj.GetType() != this.GetType()) {
                return false;
            }
			return Equals((GetTutorialStatusResponse) obj);
        }

        protected bool Equals(GetTutorialStatusResponse other) {
            // object.Equals goes through string.Equals, so equal text matches even across separate
            // instances. An empty string does not equal null.
            return Equals(status, other.status);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 0;
                // Null maps to 0, while an empty string gets the regular string hash.
                hashCode = (hashCode*397) ^ (status != null ? status.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
