/*
 * Carries one list of integer dice values in an ArrayList. The JSON property "dice" exposes it as
 * a typed sequence and copies in both directions, while getDice and setDice share the stored list
 * directly. Two requests are equal only when they hold the same list instance.
 */
using System.Collections;
using System.Linq;
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
    public class GetDiceRequest : SerializableSFSType
    {
        private ArrayList dice;

		public GetDiceRequest () {}

		public GetDiceRequest (ArrayList dice)
        {
            this.dice = dice;
        }

        [JsonProperty("dice")]
		public System.Collections.Generic.IEnumerable<int> Dice {
			get {
                // Each read makes a new List<int>. An element that is not a boxed int, such as a
                // long, throws InvalidCastException.
                return dice == null ? null : dice.Cast<int>().ToList();
            }

			set
			{
                // Stores a boxed copy, so later changes to the caller's sequence are not seen
                // here.
                dice = value == null ? null : new ArrayList(value.ToList());
			}
		}

		public ArrayList getDice()
		{
            return dice;
		}

		public void setDice(ArrayList value)
        {
			dice = value;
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
			return Equals((GetDiceRequest) obj);
        }

        protected bool Equals(GetDiceRequest other) {
            // Resolves to ArrayList reference equality, not an element-by-element comparison.
            return Equals(dice, other.dice);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 0;
                hashCode = (hashCode*397) ^ (dice != null ? dice.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
