/*
 * Carries one int bet mode for a bet cost request, exposed as the JSON property "betMode" and
 * through get/set methods. Equality compares the mode by value, and the hash is the mode itself.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
    public class H2hBetCostRequest : SerializableSFSType
    {
        private int betMode;

		public H2hBetCostRequest () {}

		public H2hBetCostRequest (int betMode)
        {
            this.betMode = betMode;
        }

        [JsonProperty("betMode")]
		public int BetMode {
			get {
                return betMode;
            }

			set
			{
                betMode = value;
			}
		}

		public int getBetMode()
		{
            return betMode;
		}

		public void setBetMode(int value)
        {
			betMode = value;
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
			return Equals((H2hBetCostRequest) obj);
        }

        protected bool Equals(H2hBetCostRequest other) {
            // Requests with the same mode are equal regardless of how they were built.
            return betMode == other.betMode;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 0;
                // An int hashes to its own value, so the result equals betMode. For example, mode
                // 2 gives 0*397 ^ 2 = 2, and mode 0 gives 0 on either branch.
                hashCode = (hashCode*397) ^ (betMode != default(int) ? betMode.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
