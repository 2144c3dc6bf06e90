/*
 * Carries a dice list, a zonkCombination flag and an ErrorData result. The dice list follows the
 * same pattern as the request types: an ArrayList with a typed JSON view, while the flag and the
 * result are plain fields. The boolean getter is named isZonkCombination. Equality needs the same
 * dice list instance, an equal flag and the same ErrorData reference.
 */
using System.Collections;
using System.Linq;
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
    public class GetDiceResponse : SerializableSFSType
    {
        private ArrayList dice;
        private bool zonkCombination;
        private ErrorData result;

		public GetDiceResponse () {}

		public GetDiceResponse (ArrayList dice, bool zonkCombination, ErrorData result)
        {
            this.dice = dice;
            this.zonkCombination = zonkCombination;
            this.result = result;
        }

        [JsonProperty("dice")]
		public System.Collections.Generic.IEnumerable<int> Dice {
			get {
                // Returns a fresh List<int> on each read. Elements that are not boxed ints throw
                // InvalidCastException, and a null field stays null.
                return dice == null ? null : dice.Cast<int>().ToList();
            }

			set
			{
                // Copies the sequence into a new ArrayList, so the response does not share the
                // caller's collection.
                dice = value == null ? null : new ArrayList(value.ToList());
			}
		}

        [JsonProperty("zonkCombination")]
		public bool ZonkCombination {
			get {
                return zonkCombination;
            }

			set
			{
                zonkCombination = value;
			}
		}

        [JsonProperty("result")]
		public ErrorData Result {
			get {
                return result;
            }

			set
			{
                result = value;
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

		public bool isZonkCombination()
		{
            return zonkCombination;
		}

		public void setZonkCombination(bool value)
        {
			zonkCombination = value;
		}

		public ErrorData getResult()
		{
            return result;
		}

		public void setResult(ErrorData value)
        {
			result = value;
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
			return Equals((GetDiceResponse) obj);
        }

        protected bool Equals(GetDiceResponse other) {
            // Only the flag is compared by value. The list and the result must be the very same
            // objects.
            return Equals(dice, other.dice) && zonkCombination == other.zonkCombination && ReferenceEquals(result, other.result);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 0;
                hashCode = (hashCode*397) ^ (dice != null ? dice.GetHashCode() : 0);
                // bool hashes to 1 for true and 0 for false. Example: dice null, flag true, result
                // null gives 0, then 0*397 ^ 1 = 1, then 1*397 ^ 0 = 397.
                hashCode = (hashCode*397) ^ zonkCombination.GetHashCode();
                hashCode = (hashCode*397) ^ (result != null ? result.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
