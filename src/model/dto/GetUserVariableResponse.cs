/*
 * Returns variable values as bytes in an ArrayList. The JSON property "variables" exposes a typed
 * byte sequence and copies in both directions, while getVariables and setVariables share the
 * stored list. Equality and the hash follow the list instance.
 */
using System.Collections;
using System.Linq;
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
    public class GetUserVariableResponse : SerializableSFSType
    {
        private ArrayList variables;

		public GetUserVariableResponse () {}

		public GetUserVariableResponse (ArrayList variables)
        {
            this.variables = variables;
        }

        [JsonProperty("variables")]
		public System.Collections.Generic.IEnumerable<byte> Variables {
			get {
                // Cast<byte> unboxes each element exactly as byte. A boxed int element throws
                // InvalidCastException even when its value lies in 0-255.
                return variables == null ? null : variables.Cast<byte>().ToList();
            }

			set
			{
                // ToList yields a List<byte>, and the new ArrayList boxes each byte, which keeps
                // the typed getter's cast valid.
                variables = value == null ? null : new ArrayList(value.ToList());
			}
		}

		public ArrayList getVariables()
		{
            return variables;
		}

		public void setVariables(ArrayList value)
        {
			variables = value;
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
			return Equals((GetUserVariableResponse) obj);
        }

        protected bool Equals(GetUserVariableResponse other) {
            // Reference equality of the two ArrayLists, not a byte-by-byte comparison.
            return Equals(variables, other.variables);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 0;
                hashCode = (hashCode*397) ^ (variables != null ? variables.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
