/*
 * Wraps one status string for a save-tutorial request, exposed through a Json.NET-named property
 * and matching get/set methods over the same field.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	public class SaveTutorialStatusRequest:SerializableSFSType {

		private string status;

        public SaveTutorialStatusRequest() { }

		public SaveTutorialStatusRequest(string status) { 
			this.status = status;
		}

		[JsonProperty("status")]
		public 	string Status  {
			get { return  this.status; }
			set { this.status=value; }
		}

		public string getStatus() {
			return this.status;
		}

		public void setStatus(string value) {
			this.status = value;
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
			return this.Equals((SaveTutorialStatusRequest) obj);
		}

		/// <summary>
		/// Compares content with string ==, so two requests with equal text, or both with a null
		/// status, are equal.
		/// </summary>
		protected bool Equals(SaveTutorialStatusRequest other)
		{
			return this.status == other.status;
		}
		/// <summary>
		/// With only one field, the fold comes down to the string's own hash, or 0 when status is
		/// null.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int result = 0;
				result = result * 397 ^ (this.status != null ? this.status.GetHashCode() : 0);
				return result;
			}
		}
	}
}
