/*
 * Carries the outcome of collecting a bonus: the collected amount as a double, the next-bonus
 * integer, a mega bonus object and an ErrorData result. The properties carry the JSON names, and
 * the get/set methods share the same fields. Equality compares the numbers by value and the two
 * objects by reference.
 */
using Newtonsoft.Json;
using UnityEngine;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class CollectBonusResponse : SerializableSFSType {

        public CollectBonusResponse() {
        }

        /// <summary>
        /// Assigns the fields directly, bypassing the properties.
        /// </summary>
        public CollectBonusResponse(double collectBonus, int nextCollectBonus, MegaBonus megaBonus, ErrorData result) {

            this.collectBonus = collectBonus;
            this.nextCollectBonus = nextCollectBonus;
            this.megaBonus = megaBonus;
            this.result = result;
        }

        /// <summary>
        /// Json.NET maps each property by the name in its JsonProperty attribute, not by its C#
        /// name.
        /// </summary>
        [JsonProperty("collectBonus")]
        public double CollectBonus {
            get { return collectBonus; }
            set { collectBonus = value; }
        }

        [JsonProperty("nextCollectBonus")]
        public int NextCollectBonus {
            get { return nextCollectBonus; }
            set { nextCollectBonus = value; }
        }

        [JsonProperty("megaBonus")]
        public MegaBonus MegaBonus {
            get { return megaBonus; }
            set { megaBonus = value; }
        }

        [JsonProperty("result")]
        public ErrorData Result {
            get { return result; }
            set { result = value; }
        }


		private double collectBonus;
		private int nextCollectBonus;
		private MegaBonus megaBonus;
		private ErrorData result;
		public double getCollectBonus() {
			return collectBonus;
		}
		public void setCollectBonus(double value) {
			collectBonus = value;
		}
		public int getNextCollectBonus() {
			return nextCollectBonus;
		}
		public void setNextCollectBonus(int value) {
			nextCollectBonus = value;
		}
		public MegaBonus getMegaBonus() {
			return megaBonus;
		}
		public void setMegaBonus(MegaBonus value) {
			megaBonus = value;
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
            return Equals((CollectBonusResponse)obj);
        }

        protected bool Equals(CollectBonusResponse other) {
            // The double is compared with ==, so NaN never matches and 0.0 matches -0.0. megaBonus
            // and result must be the same instances or both null.
            return collectBonus == other.collectBonus && nextCollectBonus == other.nextCollectBonus && ReferenceEquals(megaBonus, other.megaBonus) && ReferenceEquals(result, other.result);
        }

        public override int GetHashCode() {
            unchecked {
                var hashCode = 0;
                // A zero amount contributes 0 to the hash, and the != 0 test also maps -0.0 to 0,
                // matching how == treats it. Any other amount uses double's own hash code.
                hashCode = (hashCode * 397) ^ (collectBonus != 0 ? collectBonus.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (nextCollectBonus != 0 ? nextCollectBonus.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (megaBonus != null ? megaBonus.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (result != null ? result.GetHashCode() : 0);

                return hashCode;
            }
        }
	}
}
