/*
 * Carries an ErrorData result for a head-to-head search cancellation. It is exposed as the JSON
 * property "result" and through get/set methods. Equality needs the very same ErrorData instance,
 * and the hash is that object's hash, or 0 when it is null.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
    public class H2hSearchGameCancelResponse : SerializableSFSType
    {
        /// <summary>
        /// Null when the parameterless constructor is used and nothing sets it.
        /// </summary>
        private ErrorData result;

		public H2hSearchGameCancelResponse () {}

		public H2hSearchGameCancelResponse (ErrorData result)
        {
            this.result = result;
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
			return Equals((H2hSearchGameCancelResponse) obj);
        }

        protected bool Equals(H2hSearchGameCancelResponse other) {
            // ReferenceEquals is used, so two responses carrying separate ErrorData objects with
            // the same contents compare unequal. Two nulls compare equal.
            return ReferenceEquals(result, other.result);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 0;
                // With the seed at 0, the result is just the ErrorData hash, or 0 for null.
                hashCode = (hashCode*397) ^ (result != null ? result.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
