/*
 * Describes one daily gift: its amount as a double, and the sender's name and avatar as strings.
 * These live in private fields behind JSON-mapped properties and matching get/set methods.
 * Equality compares all three fields by value.
 */
using Newtonsoft.Json;
using UnityEngine;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class DailyGift : SerializableSFSType {

        public DailyGift() {
        }

        /// <summary>
        /// Assigns through the properties, which store into the same private fields.
        /// </summary>
        public DailyGift(double gitfAmount, string senderName, string senderAvatar) {
            this.GitfAmount = gitfAmount;
            this.SenderName = senderName;
            this.SenderAvatar = senderAvatar;
        }

        [JsonProperty("gitfAmount")]
        public double GitfAmount {
            get { return gitfAmount; }
            set { gitfAmount = value; }
        }

        [JsonProperty("senderName")]
        public string SenderName {
            get { return senderName; }
            set { senderName = value; }
        }

        [JsonProperty("senderAvatar")]
        public string SenderAvatar {
            get { return senderAvatar; }
            set { senderAvatar = value; }
        }


		private double gitfAmount;
		private string senderName;
		private string senderAvatar;
		public double getGitfAmount() {
			return gitfAmount;
		}
		public void setGitfAmount(double value) {
			gitfAmount = value;
		}
		public string getSenderName() {
			return senderName;
		}
		public void setSenderName(string value) {
			senderName = value;
		}
		public string getSenderAvatar() {
			return senderAvatar;
		}
		public void setSenderAvatar(string value) {
			senderAvatar = value;
		}

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((DailyGift)obj);
        }

        protected bool Equals(DailyGift other) {
            // The amount uses double ==, so a NaN amount never equals another gift's NaN amount,
            // while the strings compare by content.
            return gitfAmount == other.gitfAmount && senderName == other.senderName && senderAvatar == other.senderAvatar;
        }

        public override int GetHashCode() {
            unchecked {
                var hashCode = 0;
                // A zero amount, including -0.0, contributes 0, which keeps the hash consistent
                // with == on doubles. For example, a gift with amount 0 and a null name and avatar
                // hashes to 0.
                hashCode = (hashCode * 397) ^ (gitfAmount != 0 ? gitfAmount.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (senderName != null ? senderName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (senderAvatar != null ? senderAvatar.GetHashCode() : 0);

                return hashCode;
            }
        }
	}
}
