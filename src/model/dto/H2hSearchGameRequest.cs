/*
 * Carries a long template id to start a head-to-head game search. It is serialized as "templateId"
 * and reachable through get/set methods. Equality compares the id by value, and the hash derives
 * from the id alone.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
    public class H2hSearchGameRequest : SerializableSFSType
    {
        private long templateId;

		public H2hSearchGameRequest () {}

		public H2hSearchGameRequest (long templateId)
        {
            this.templateId = templateId;
        }

        [JsonProperty("templateId")]
		public long TemplateId {
			get {
                return templateId;
            }

			set
			{
                templateId = value;
			}
		}

		public long getTemplateId()
		{
            return templateId;
		}

		public void setTemplateId(long value)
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
			return Equals((H2hSearchGameRequest) obj);
        }

        protected bool Equals(H2hSearchGameRequest other) {
            // Value comparison: two search requests for the same template are equal.
            return templateId == other.templateId;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 0;
                // Long hashing XORs the high and low 32-bit halves. For example, id 10 gives 10,
                // while id 4294967296 (high half 1, low half 0) gives 1, the same as id 1.
                hashCode = (hashCode*397) ^ (templateId != default(long) ? templateId.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
