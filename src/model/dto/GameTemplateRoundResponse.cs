/*
 * Pairs a list of RoundTemplate entries with one GameTemplateItem. The rounds are kept in an
 * untyped ArrayList. The JSON property converts between that list and a typed sequence, while
 * getGameTemplatesRounds and setGameTemplatesRounds hand the raw ArrayList in and out unchanged.
 * Equality and hashing depend on which list and item objects are held, not on what they contain.
 */
using System.Collections;
using System.Linq;
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
    public class GameTemplateRoundResponse : SerializableSFSType
    {
        /// <summary>
        /// Expected to hold only RoundTemplate objects. Any other element stored here through
        /// setGameTemplatesRounds makes the typed JSON getter throw when read.
        /// </summary>
        private ArrayList gameTemplatesRounds;
        private GameTemplateItem gameTemplateItem;

		public GameTemplateRoundResponse () {}

		public GameTemplateRoundResponse (ArrayList gameTemplatesRounds, GameTemplateItem gameTemplateItem)
        {
            this.gameTemplatesRounds = gameTemplatesRounds;
            this.gameTemplateItem = gameTemplateItem;
        }

        [JsonProperty("gameTemplatesRounds")]
		public System.Collections.Generic.IEnumerable<RoundTemplate> GameTemplatesRounds {
			get {
                // Cast throws InvalidCastException at the first element that is not a
                // RoundTemplate. ToList builds a new list on every read, so edits to the returned
                // list never reach the field.
                return gameTemplatesRounds == null ? null : gameTemplatesRounds.Cast<RoundTemplate>().ToList();
            }

			set
			{
                // Copies the incoming sequence into a new ArrayList, so later changes to the
                // caller's collection are not seen here. Null clears the field.
                gameTemplatesRounds = value == null ? null : new ArrayList(value.ToList());
			}
		}

        [JsonProperty("gameTemplateItem")]
		public GameTemplateItem GameTemplateItem {
			get {
                return gameTemplateItem;
            }

			set
			{
                gameTemplateItem = value;
			}
		}

		public ArrayList getGameTemplatesRounds()
		{
            // Returns the stored list itself, so changes made through it are visible to this
            // object and to the JSON getter.
            return gameTemplatesRounds;
		}

		public void setGameTemplatesRounds(ArrayList value)
        {
			gameTemplatesRounds = value;
		}

		public GameTemplateItem getGameTemplateItem()
		{
            return gameTemplateItem;
		}

		public void setGameTemplateItem(GameTemplateItem value)
        {
			gameTemplateItem = value;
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
			return Equals((GameTemplateRoundResponse) obj);
        }

        protected bool Equals(GameTemplateRoundResponse other) {
            // ArrayList does not override Equals, so both the list and the item are matched by
            // identity. Equal contents in different instances do not count as equal.
            return Equals(gameTemplatesRounds, other.gameTemplatesRounds) && ReferenceEquals(gameTemplateItem, other.gameTemplateItem);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 0;
                hashCode = (hashCode*397) ^ (gameTemplatesRounds != null ? gameTemplatesRounds.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (gameTemplateItem != null ? gameTemplateItem.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
