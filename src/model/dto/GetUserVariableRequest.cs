/*
 * Sends a list of variable names as strings in an ArrayList. The JSON property "userVariables"
 * converts between the list and a typed sequence, making a copy each way, while getUserVariables
 * and setUserVariables share the raw list. Two requests are equal only when they hold the same
 * list instance.
 */
using System.Collections;
using System.Linq;
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
    public class GetUserVariableRequest : SerializableSFSType
    {
        private ArrayList userVariables;

		public GetUserVariableRequest () {}

		public GetUserVariableRequest (ArrayList userVariables)
        {
            this.userVariables = userVariables;
        }

        [JsonProperty("userVariables")]
		public System.Collections.Generic.IEnumerable<string> UserVariables {
			get {
                // Cast<string> throws for any element that is not a string. Null elements pass
                // through as null, and a null field returns null.
                return userVariables == null ? null : userVariables.Cast<string>().ToList();
            }

			set
			{
                // Copies the names into a new ArrayList, so the caller can reuse or change its own
                // collection afterwards.
                userVariables = value == null ? null : new ArrayList(value.ToList());
			}
		}

		public ArrayList getUserVariables()
		{
            return userVariables;
		}

		public void setUserVariables(ArrayList value)
        {
			userVariables = value;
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
			return Equals((GetUserVariableRequest) obj);
        }

        protected bool Equals(GetUserVariableRequest other) {
            // ArrayList equality is by reference, so separately built lists with the same names
            // are not equal.
            return Equals(userVariables, other.userVariables);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 0;
                hashCode = (hashCode*397) ^ (userVariables != null ? userVariables.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
