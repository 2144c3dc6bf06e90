/*
 * Carries the server's available-bonus reply as two integers. They can be read through JSON-mapped
 * properties or through Java-style get/set methods, and both paths share the same fields. The
 * class is marked as an SFS serializable type, and equality and hashing compare both fields by
 * value.
 */
using Newtonsoft.Json;
using UnityEngine;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class AvailableBonusResponse : SerializableSFSType {

        public AvailableBonusResponse() {
        }

        public AvailableBonusResponse(int nextCollectBonus, int countCollectBonus) {
            this.nextCollectBonus = nextCollectBonus;
            this.countCollectBonus = countCollectBonus;
        }

        /// <summary>
        /// The JsonProperty name fixes the wire key, so renaming the C# property does not change
        /// the JSON.
        /// </summary>
        [JsonProperty("nextCollectBonus")]
        public int NextCollectBonus {
            get { return nextCollectBonus; }
            set { nextCollectBonus = value; }
        }

        [JsonProperty("countCollectBonus")]
        public int CountCollectBonus {
            get { return countCollectBonus; }
            set { countCollectBonus = value; }
        }


		private int nextCollectBonus;
		private int countCollectBonus;
		/// <summary>
		/// These methods read and write the same fields as the properties, so a change made through
		/// one is seen by the other.
		/// </summary>
		public int getNextCollectBonus() {
			return nextCollectBonus;
		}
		public void setNextCollectBonus(int value) {
			nextCollectBonus = value;
		}
		public int getCountCollectBonus() {
			return countCollectBonus;
		}
		public void setCountCollectBonus(int value) {
			countCollectBonus = value;
		}

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type match is required, so a subclass instance never equals a base
            // instance.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((AvailableBonusResponse)obj);
        }

        protected bool Equals(AvailableBonusResponse other) {
            return nextCollectBonus == other.nextCollectBonus && countCollectBonus == other.countCollectBonus;
        }

        public override int GetHashCode() {
            unchecked {
                var hashCode = 0;
                // The hash mixes the fields by multiplying by 397 and applying XOR, unchecked so
                // that overflow wraps. For example, 3 and 5 give (3 * 397) ^ 5 = 1191 ^ 5 = 1186.
                hashCode = (hashCode * 397) ^ (nextCollectBonus != 0 ? nextCollectBonus.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (countCollectBonus != 0 ? countCollectBonus.GetHashCode() : 0);

                return hashCode;
            }
        }
	}
}
