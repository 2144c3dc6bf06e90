/*
 * Requests virality data for a type and a version string. The type is stored as a raw int. One
 * constructor and the JSON property "type" convert it to and from UserViralityType, while the int
 * constructor, getType and setType use the number directly. Equality and hashing use both fields
 * by value.
 */
using System;
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
    public class GetUserViralityRequest : SerializableSFSType
    {
        /// <summary>
        /// Holds the enum's numeric value. The int paths can store numbers that no UserViralityType
        /// member defines.
        /// </summary>
        private int type;
        private string version;

		public GetUserViralityRequest () {}

		public GetUserViralityRequest (UserViralityType type, string version)
        {
            this.type = (int) type;
            this.version = version;
        }

		public GetUserViralityRequest (int type, string version)
        {
            this.type = type;
            this.version = version;
        }

        [JsonProperty("type")]
		public UserViralityType Type {
			get {
                // The cast does not validate the number, so an undefined value is returned as an
                // unnamed UserViralityType instead of causing an error.
                return (UserViralityType) type;
            }

			set
			{
                type = (int) value;
			}
		}

        [JsonProperty("version")]
		public string Version {
			get {
                return version;
            }

			set
			{
                version = value;
			}
		}

		public int getType()
		{
            return type;
		}

		public void setType(int value)
        {
			type = value;
		}

		public string getVersion()
		{
            return version;
		}

		public void setVersion(string value)
        {
			version = value;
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
			return Equals((GetUserViralityRequest) obj);
        }

        protected bool Equals(GetUserViralityRequest other) {
            // The static string.Equals treats two nulls as equal and compares the text otherwise.
            return type == other.type && string.Equals(version, other.version);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 0;
                hashCode = (hashCode*397) ^ (type != default(int) ? type.GetHashCode() : 0);
                // Example: type 3 and version null give 3, then 3*397 ^ 0 = 1191.
                hashCode = (hashCode*397) ^ (version != null ? version.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
