/*
 * Carries an int template id for cancelling a head-to-head game search. The id is exposed as the
 * JSON property "templateId" and through get/set methods. Equality compares the id by value, and
 * the hash equals the id.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
    public class H2hSearchGameCancelRequest : SerializableSFSType
    {
        /// <summary>
        /// A 32-bit int, so it holds ids only up to int.MaxValue.
        /// </summary>
        private int templateId;

		public H2hSearchGameCancelRequest () {}

		public H2hSearchGameCancelRequest (int templateId)
        {
            this.templateId = templateId;
        }

        [JsonProperty("templateId")]
		public int TemplateId {
			get {
                return templateId;
            }

			set
			{
                templateId = value;
			}
		}

		public int getTemplateId()
		{
            return templateId;
		}

		public void setTemplateId(int value)
        {
			templateId = value;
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
			return Equals((H2hSearchGameCancelRequest) obj);
        }

        protected bool Equals(H2hSearchGameCancelRequest other) {
            // Value comparison: two cancel requests for the same template id are equal.
            return templateId == other.templateId;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 0;
                // An int hashes to itself, so id 7 gives 7 and id -1 gives -1. The default check
                // only ever replaces 0 with 0.
                hashCode = (hashCode*397) ^ (templateId != default(int) ? templateId.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
