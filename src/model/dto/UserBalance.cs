/*
 * Carries a player's chip balance, level and experience. Each value is reached through a
 * JSON-mapped property and a get/set pair backed by the same field. Equality compares all three
 * values, and the hash folds them in the same order.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;


namespace com.telrania.dice.legends.model.dto {
    public class UserBalance : SerializableSFSType {


        private double chips;
        private int level;
        private long experience;

        public UserBalance() {

        }

        public UserBalance(double chips, int level, long experience) {
            this.chips = chips;
            this.level = level;
            this.experience = experience;
        }

        [JsonProperty("chips")]
        public double Chips {
            get {
                return chips;
            }
            set {
                chips = value;
            }
        }

        [JsonProperty("level")]
        public int Level {
            get {
                return level;
            }
            set {
                level = value;
            }
        }

        [JsonProperty("experience")]
        public long Experience {
            get {
                return experience;
            }
            set {
                experience = value;
            }
        }

        public double getChips() {
            return chips;
        }

        public void setChips(double value) {
            chips = value;
        }

        public int getLevel() {
            return level;
        }

        public void setLevel(int value) {
            level = value;
        }

        public long getExperience() {
            return experience;
        }

        public void setExperience(long value) {
            experience = value;
        }


        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((UserBalance) obj);
        }

        protected bool Equals(UserBalance other) {
            // Chips are compared with ==, so two separate balances that both hold NaN chips are
            // unequal. The same instance still equals itself, through the reference check earlier.
            return chips == other.chips && level == other.level && experience == other.experience;
        }

        public override int GetHashCode() {
            var hashCode = 0;
            // A zero field adds 0 rather than its own hash. For -0.0 chips this keeps the hash
            // consistent with ==, which treats it as equal to 0.0. Example with chips 0, level 2
            // and experience 0: 0, then 0*397 ^ 2 = 2, then 2*397 ^ 0 = 794.
            hashCode = (hashCode*397) ^ (chips != 0.0D ? chips.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ (level != 0 ? level.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ (experience != 0L ? experience.GetHashCode() : 0);
            return hashCode;
        }

    }
}
