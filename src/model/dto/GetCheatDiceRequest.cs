/*
 * Sends two integer lists, dice and cheatDice, each stored in an ArrayList. Each list has two
 * access paths: a typed IEnumerable<int> JSON property, and raw ArrayList get/set methods. The
 * JSON setters copy their input into fresh ArrayLists and the JSON getters return fresh typed
 * copies, while the get/set methods share the stored list with the caller. Equality needs the same
 * two list instances.
 */
using System.Collections;
using System.Linq;
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
    public class GetCheatDiceRequest : SerializableSFSType
    {
        private ArrayList dice;
        private ArrayList cheatDice;

		public GetCheatDiceRequest () {}

		public GetCheatDiceRequest (ArrayList dice, ArrayList cheatDice)
        {
            this.dice = dice;
            this.cheatDice = cheatDice;
        }

        [JsonProperty("dice")]
		public System.Collections.Generic.IEnumerable<int> Dice {
			get {
                // Cast<int> unboxes each element exactly as int. A boxed long or short in the list
                // throws InvalidCastException here, even if its value would fit.
                return dice == null ? null : dice.Cast<int>().ToList();
            }

			set
			{
                // The element type changes from int to boxed object, and the new ArrayList is
                // independent of the caller's sequence. Null leaves the field null.
                dice = value == null ? null : new ArrayList(value.ToList());
			}
		}

        [JsonProperty("cheatDice")]
		public System.Collections.Generic.IEnumerable<int> CheatDice {
			get {
                return cheatDice == null ? null : cheatDice.Cast<int>().ToList();
            }

			set
			{
                cheatDice = value == null ? null : new ArrayList(value.ToList());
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

		public ArrayList getCheatDice()
		{
            return cheatDice;
		}

		public void setCheatDice(ArrayList value)
        {
			cheatDice = value;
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
			return Equals((GetCheatDiceRequest) obj);
        }

        protected bool Equals(GetCheatDiceRequest other) {
            // Both comparisons fall through to ArrayList, which keeps reference equality. Two
            // requests with identical dice values in separate lists are therefore unequal.
            return Equals(dice, other.dice) && Equals(cheatDice, other.cheatDice);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 0;
                hashCode = (hashCode*397) ^ (dice != null ? dice.GetHashCode() : 0);
                // Example: if dice is null and cheatDice has identity hash H, the first step
                // yields 0 and the second yields 0*397 ^ H = H.
                hashCode = (hashCode*397) ^ (cheatDice != null ? cheatDice.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
