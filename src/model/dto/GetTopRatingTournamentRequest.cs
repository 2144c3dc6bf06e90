/*
 * Requests a top rating list for a game template, holding the template id and a rating type. The
 * type is stored as a raw int. One constructor and the JSON property convert it to and from
 * TopRatingLimitType, while the int constructor, getTopRatingType and setTopRatingType work with
 * the number directly. Equality and hashing use both fields by value.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
    public class GetTopRatingTournamentRequest : SerializableSFSType
    {
        private long gameTemplateId;
        /// <summary>
        /// Kept as an int, so a value set through the int paths may not match any defined
        /// TopRatingLimitType member.
        /// </summary>
        private int topRatingType;

		public GetTopRatingTournamentRequest () {}

		public GetTopRatingTournamentRequest (long gameTemplateId, TopRatingLimitType topRatingType)
        {
            this.gameTemplateId = gameTemplateId;
            // Casts the enum to its underlying number, so this constructor and the int overload
            // store the same value for the same member.
            this.topRatingType = (int) topRatingType;
        }

		public GetTopRatingTournamentRequest (long gameTemplateId, int topRatingType)
        {
            this.gameTemplateId = gameTemplateId;
            this.topRatingType = topRatingType;
        }

        [JsonProperty("gameTemplateId")]
		public long GameTemplateId {
			get {
                return gameTemplateId;
            }

			set
			{
                gameTemplateId = value;
			}
		}

        [JsonProperty("topRatingType")]
		public TopRatingLimitType TopRatingType {
			get {
                // An enum cast does not validate the number, so an undefined int comes back as an
                // unnamed TopRatingLimitType value instead of throwing.
                return (TopRatingLimitType) topRatingType;
            }

			set
			{
                topRatingType = (int) value;
			}
		}

		public long getGameTemplateId()
		{
            return gameTemplateId;
		}

		public void setGameTemplateId(long value)
        {
			gameTemplateId = value;
		}

		public int getTopRatingType()
		{
            return topRatingType;
		}

		public void setTopRatingType(int value)
        {
			topRatingType = value;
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
			return Equals((GetTopRatingTournamentRequest) obj);
        }

        protected bool Equals(GetTopRatingTournamentRequest other) {
            // Both fields are value types, so two separately built requests with the same id and
            // type are equal.
            return gameTemplateId == other.gameTemplateId && topRatingType == other.topRatingType;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 0;
                hashCode = (hashCode*397) ^ (gameTemplateId != default(long) ? gameTemplateId.GetHashCode() : 0);
                // Example: id 5 and type 2 give 5 after the first step, then 5*397 = 1985, and
                // 1985 ^ 2 = 1987.
                hashCode = (hashCode*397) ^ (topRatingType != default(int) ? topRatingType.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
