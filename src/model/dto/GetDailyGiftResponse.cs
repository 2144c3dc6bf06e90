/*
 * Returns a list of DailyGift objects held in an ArrayList. The JSON property "gifts" reads out a
 * new typed List<DailyGift> and writes by copying into a new ArrayList. getGifts and setGifts pass
 * the raw list through without copying. Equality and the hash follow the list instance.
 */
using System.Collections;
using System.Linq;
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
    public class GetDailyGiftResponse : SerializableSFSType
    {
        private ArrayList gifts;

		public GetDailyGiftResponse () {}

		public GetDailyGiftResponse (ArrayList gifts)
        {
            this.gifts = gifts;
        }

        [JsonProperty("gifts")]
		public System.Collections.Generic.IEnumerable<DailyGift> Gifts {
			get {
                // Throws at the first element that is not a DailyGift. An empty list yields an
                // empty result, and a null field yields null rather than an empty list.
                return gifts == null ? null : gifts.Cast<DailyGift>().ToList();
            }

			set
			{
                gifts = value == null ? null : new ArrayList(value.ToList());
			}
		}

		public ArrayList getGifts()
		{
            return gifts;
		}

		public void setGifts(ArrayList value)
        {
			gifts = value;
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
			return Equals((GetDailyGiftResponse) obj);
        }

        protected bool Equals(GetDailyGiftResponse other) {
            // ArrayList equality is by reference, so this holds only when both responses share the
            // same gifts list, or both have null.
            return Equals(gifts, other.gifts);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 0;
                hashCode = (hashCode*397) ^ (gifts != null ? gifts.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
