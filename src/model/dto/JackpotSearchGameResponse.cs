/*
 * Carries one ErrorData result under the key "result". The constructor, the Result property and
 * the get/set pair all read and write the same private field.
 */
using System;
using Sfs2X.Protocol.Serialization;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	public class JackpotSearchGameResponse : SerializableSFSType {
		public JackpotSearchGameResponse()
			: base() {
		}

		public JackpotSearchGameResponse(ErrorData result)
			: base() {
			this.result = result;
		}

		private ErrorData result;

		[JsonProperty("result")]
		public ErrorData Result {
			get {
				return result;
			}

			set {
				this.result = value;
			}
		}

		//GETTERS AND SETTERS
		public ErrorData getResult() {
			return result;
		}

		public void setResult(ErrorData value) {
			this.result = value;
		}

		public override Boolean Equals(Object obj) {
			if (ReferenceEquals(null, obj))
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			if (obj.GetType() != this.GetType())
				return false;
			return Equals((JackpotSearchGameResponse)obj);
		}

		protected Boolean Equals(JackpotSearchGameResponse other) {
			// The object casts make this a reference test, so only the same ErrorData instance, or
			// null on both sides, counts as equal.
			return (object)result == (object)other.result;
		}

		public override int GetHashCode() {
			unchecked {
				int hashCode = 0;
				// The seed is 0, so the hash is simply ErrorData's own hash, or 0 when result is
				// null.
				hashCode = (hashCode * 397) ^ (result != null ? result.GetHashCode() : 0);
				return hashCode;
			}
		}

	}
}
