/*
 * Carries one social network id string. It is serialized as "socialNetworkId" and can also be
 * reached through get/set methods on the same field. Equality compares the string by value, and
 * the hash is the string's hash, or 0 when it is null.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
    public class GetDailyGiftRequest : SerializableSFSType
    {
        private string socialNetworkId;

		public GetDailyGiftRequest () {}

		public GetDailyGiftRequest (string socialNetworkId)
        {
            this.socialNetworkId = socialNetworkId;
        }

        [JsonProperty("socialNetworkId")]
		public string SocialNetworkId {
			get {
                return socialNetworkId;
            }

			set
			{
                socialNetworkId = value;
			}
		}

		public string getSocialNetworkId()
		{
            return socialNetworkId;
		}

		public void setSocialNetworkId(string value)
        {
			socialNetworkId = value;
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
			return Equals((GetDailyGiftRequest) obj);
        }

        protected bool Equals(GetDailyGiftRequest other) {
            // The static object.Equals dispatches to string.Equals, so two distinct string
            // instances with the same characters match. Null equals only null.
            return Equals(socialNetworkId, other.socialNetworkId);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 0;
                // An empty string still takes the non-null branch, so it hashes differently from
                // null even though both can look blank.
                hashCode = (hashCode*397) ^ (socialNetworkId != null ? socialNetworkId.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
