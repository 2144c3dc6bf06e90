/*
 * Returns a list of UserRating entries kept in an ArrayList. The JSON property "topUserRating"
 * reads out a new typed list and writes by copying, while the get/set methods hand over the stored
 * list itself. Equality and the hash depend on which list instance is held.
 */
using System.Collections;
using System.Linq;
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
    public class GetTopRatingTournamentResponse : SerializableSFSType
    {
        private ArrayList topUserRating;

		public GetTopRatingTournamentResponse () {}

		public GetTopRatingTournamentResponse (ArrayList topUserRating)
        {
            this.topUserRating = topUserRating;
        }

        [JsonProperty("topUserRating")]
		public System.Collections.Generic.IEnumerable<UserRating> TopUserRating {
			get {
                // Throws InvalidCastException at the first element that is not a UserRating.
                // Otherwise it returns a copy, so reordering or trimming the result leaves the
                // stored list unchanged.
                return topUserRating == null ? null : topUserRating.Cast<UserRating>().ToList();
            }

			set
			{
                // Copies into a new ArrayList. A null value clears the field instead of storing an
                // empty list.
                topUserRating = value == null ? null : new ArrayList(value.ToList());
			}
		}

		public ArrayList getTopUserRating()
		{
            return topUserRating;
		}

		public void setTopUserRating(ArrayList value)
        {
			topUserRating = value;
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
			return Equals((GetTopRatingTournamentResponse) obj);
        }

        protected bool Equals(GetTopRatingTournamentResponse other) {
            // ArrayList equality is by reference, so identical ratings held in two separate lists
            // do not make the responses equal.
            return Equals(topUserRating, other.topUserRating);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 0;
                hashCode = (hashCode*397) ^ (topUserRating != null ? topUserRating.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
