/*
 * Carries a single show flag, serialized as "show" and readable through isShow. Equality and the
 * hash depend only on that flag.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
    public class GetUserViralityResponse : SerializableSFSType
    {
        private bool show;

		public GetUserViralityResponse () {}

		public GetUserViralityResponse (bool show)
        {
            this.show = show;
        }

        [JsonProperty("show")]
		public bool Show {
			get {
                return show;
            }

			set
			{
                show = value;
			}
		}

		public bool isShow()
		{
            return show;
		}

		public void setShow(bool value)
        {
			show = value;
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
			return Equals((GetUserViralityResponse) obj);
        }

        protected bool Equals(GetUserViralityResponse other) {
            // Plain value comparison of the flag.
            return show == other.show;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 0;
                // true gives 1 through bool.GetHashCode, and false takes the 0 branch, so the hash
                // is always 0 or 1.
                hashCode = (hashCode*397) ^ (show ? show.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
