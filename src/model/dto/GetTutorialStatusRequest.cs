/*
 * Carries one long user id for a tutorial status query. It is serialized as "userId" and reachable
 * through get/set methods. Equality compares the id by value, and the hash derives from the id
 * alone.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
    public class GetTutorialStatusRequest : SerializableSFSType
    {
        private long userId;

		public GetTutorialStatusRequest () {}

		public GetTutorialStatusRequest (long userId)
        {
            this.userId = userId;
        }

        [JsonProperty("userId")]
		public long UserId {
			get {
                return userId;
            }

			set
			{
                userId = value;
			}
		}

		public long getUserId()
		{
            return userId;
		}

		public void setUserId(long value)
        {
			userId = value;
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
			return Equals((GetTutorialStatusRequest) obj);
        }

        protected bool Equals(GetTutorialStatusRequest other) {
            // Value comparison: two requests for the same user are equal.
            return userId == other.userId;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 0;
                // Long hashing XORs the two 32-bit halves, so id 4294967297 (high half 1, low half
                // 1) hashes to 0, the same as id 0.
                hashCode = (hashCode*397) ^ (userId != default(long) ? userId.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
