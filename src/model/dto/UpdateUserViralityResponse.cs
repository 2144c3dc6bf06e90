/*
 * Holds a server reply's error data in one field, which the "result" JSON property and the get/set
 * method pair both read and write. Equality and hash depend only on that field.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;


namespace com.telrania.dice.legends.model.dto {
    public class UpdateUserViralityResponse : SerializableSFSType {


        private ErrorData result;

        public UpdateUserViralityResponse() {

        }

        public UpdateUserViralityResponse(ErrorData result) {
            this.result  = result;
        }

        [JsonProperty("result")]
        public ErrorData Result {
            get {
                return result;
            }
            set {
                result = value;
            }
        }

        public ErrorData getResult() {
            return result;
        }

        public void setResult(ErrorData value) {
            result = value;
        }


        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((UpdateUserViralityResponse) obj);
        }

        protected bool Equals(UpdateUserViralityResponse other) {
            // Compares result with ==, which means reference identity unless ErrorData overloads
            // that operator. Two responses holding distinct but equal ErrorData objects would then
            // be unequal.
            return result == other.result;
        }

        public override int GetHashCode() {
            var hashCode = 0;
            // Starting from 0, the hash is simply result's own hash, since 0*397 ^ h = h. A null
            // result gives 0.
            hashCode = (hashCode*397) ^ (result != null ? result.GetHashCode() : 0);
            return hashCode;
        }

    }
}
