/*
 * Request listing the dice to collect as integers. They are stored in an untyped ArrayList and
 * exposed as a typed int sequence for JSON. Equality compares the list by reference.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using System.Linq;

namespace com.telrania.dice.legends.model.dto {
    
	public class CollectDiceRequest : SerializableSFSType {

        public CollectDiceRequest() {
        }

        public CollectDiceRequest(ArrayList dice) {
            this.dice = dice;
        }

        [JsonProperty("dice")]
        public IEnumerable<int> Dice {
            // Each read unboxes the elements into a new List<int>. An element boxed as another
            // numeric type, such as a long, throws InvalidCastException instead of being
            // converted.
            get { return (dice == null) ? null : dice.Cast<int>().ToList(); }
            // Copies the input into a new ArrayList, and null stays null.
            set { dice = (value == null) ? null : new ArrayList(value.ToList()); }
        }


		private ArrayList dice;
		/// <summary>
		/// Returns the stored list itself, so changes made to it are seen by the request.
		/// </summary>
		public ArrayList getDice() {
			return dice;
		}
		public void setDice(ArrayList value) {
			dice = value;
		}

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((CollectDiceRequest)obj);
        }

        protected bool Equals(CollectDiceRequest other) {
            return ReferenceEquals(dice, other.dice);
        }

        public override int GetHashCode() {
            unchecked {
                var hashCode = 0;
                hashCode = (hashCode * 397) ^ (dice != null ? dice.GetHashCode() : 0);

                return hashCode;
            }
        }
	}
}
