/*
 * Carries a single GameTemplate object. The Newtonsoft JSON property "gameTemplate" and the
 * get/set methods all read and write the same private field. Two responses are equal only when
 * they point at the very same GameTemplate instance, or both hold null, and the hash is built from
 * that one field.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
    public class GameTemplateResponse : SerializableSFSType
    {
        /// <summary>
        /// May be null: the parameterless constructor leaves it unset, and Equals and GetHashCode
        /// both handle that case.
        /// </summary>
        private GameTemplate gameTemplate;

		public GameTemplateResponse () {}

		public GameTemplateResponse (GameTemplate gameTemplate)
        {
            this.gameTemplate = gameTemplate;
        }

        [JsonProperty("gameTemplate")]
		public GameTemplate GameTemplate {
			get {
                return gameTemplate;
            }

			set
			{
                gameTemplate = value;
			}
		}

		public GameTemplate getGameTemplate()
		{
            return gameTemplate;
		}

		public void setGameTemplate(GameTemplate value)
        {
			gameTemplate = value;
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
			return Equals((GameTemplateResponse) obj);
        }

        protected bool Equals(GameTemplateResponse other) {
            // ReferenceEquals is used, not Equals, so two responses whose templates hold identical
            // data but are separate objects compare unequal. Two nulls compare equal.
            return ReferenceEquals(gameTemplate, other.gameTemplate);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 0;
                // With the seed at 0, the multiply by 397 adds nothing, so the result is simply
                // the template's own hash, or 0 when it is null.
                hashCode = (hashCode*397) ^ (gameTemplate != null ? gameTemplate.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
