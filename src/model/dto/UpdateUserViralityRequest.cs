/*
 * Carries a virality type, a status and a version string. Type and status are stored as raw ints.
 * One constructor and the Type and Status properties convert through the UserViralityType and
 * UserViralityStatus enums, while the other constructor and the get/set methods use the ints
 * directly. Equality and hashing compare the two ints and the string by value.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	public class UpdateUserViralityRequest:SerializableSFSType {

		/// <summary>
		/// Any int is accepted. Casting a value with no matching enum member gives an unnamed enum
		/// value rather than an error.
		/// </summary>
		private int type;
		private int status;
		private string version;

        public UpdateUserViralityRequest() { }

		/// <summary>
		/// Enum overload: it casts both values to int, so it stores what the int overload would
		/// store for the same numbers.
		/// </summary>
		public UpdateUserViralityRequest(UserViralityType type, UserViralityStatus status, string version) { 
			this.type = (int) type;
			this.status = (int) status;
			this.version = version;
		}

		public UpdateUserViralityRequest(int type, int status, string version) { 
			this.type = type;
			this.status = status;
			this.version = version;
		}

		[JsonProperty("type")]
		public 	UserViralityType Type  {
			get { return  (UserViralityType) this.type; }
			set { this.type=(int) value; }
		}

		[JsonProperty("status")]
		public 	UserViralityStatus Status  {
			get { return  (UserViralityStatus) this.status; }
			set { this.status=(int) value; }
		}

		[JsonProperty("version")]
		public 	string Version  {
			get { return  this.version; }
			set { this.version=value; }
		}

		/// <summary>
		/// The lowercase name keeps this apart from object.GetType(), which Equals relies on for
		/// its exact-type check; renaming it to GetType would hide that method.
		/// </summary>
		public int getType() {
			return this.type;
		}

		public void setType(int value) {
			this.type = value;
		}

		public int getStatus() {
			return this.status;
		}

		public void setStatus(int value) {
			this.status = value;
		}

		public string getVersion() {
			return this.version;
		}

		public void setVersion(string value) {
			this.version = value;
		}

		public override bool Equals(object obj) {
			if (ReferenceEquals(null, obj))
			{
				return false;
			}
			if (ReferenceEquals(this, obj))
			{
				return true;
			}
			if (obj.GetType()!=this.GetType())
			{
				return false;
			}
			return this.Equals((UpdateUserViralityRequest) obj);
		}

		protected bool Equals(UpdateUserViralityRequest other)
		{
			// The ints are compared by value and the version with string ==, so equal text, or
			// null in both, matches.
			return this.type == other.type
			 && this.status == other.status
			 && this.version == other.version;
		}
		public override int GetHashCode()
		{
			unchecked
			{
				int result = 0;
				result = result * 397 ^ (this.type != 0 ? this.type.GetHashCode() : 0);
				result = result * 397 ^ (this.status != 0 ? this.status.GetHashCode() : 0);
				result = result * 397 ^ (this.version != null ? this.version.GetHashCode() : 0);
				return result;
			}
		}
	}
}
