/*
 * Wraps one long template id for a round lookup. It is exposed as the JSON property
 * "gameTemplateId" and through get/set methods over the same field. Equality and hashing both use
 * the id by value.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
    public class GameTemplateRoundRequest : SerializableSFSType
    {
        private long gameTemplateId;

		public GameTemplateRoundRequest () {}

		public GameTemplateRoundRequest (long gameTemplateId)
        {
            this.gameTemplateId = gameTemplateId;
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

		public long getGameTemplateId()
		{
            return gameTemplateId;
		}

		public void setGameTemplateId(long value)
        {
			gameTemplateId = value;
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
			return Equals((GameTemplateRoundRequest) obj);
        }

        protected bool Equals(GameTemplateRoundRequest other) {
            // Compares by value, so two requests built separately with the same id are equal and
            // collide in hashed collections.
            return gameTemplateId == other.gameTemplateId;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 0;
                // Example: for id 5, long's hash XORs the low and high 32-bit halves to give 5,
                // and 0*397 ^ 5 = 5. For id 0 the default branch gives 0, which equals 0's own
                // hash, so the check changes nothing.
                hashCode = (hashCode*397) ^ (gameTemplateId != default(long) ? gameTemplateId.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
