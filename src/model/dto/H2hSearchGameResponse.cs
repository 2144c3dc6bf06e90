/*
 * Carries one ErrorData result as an Sfs2X serializable type, which Json.NET also maps under the
 * key "result". The constructor, the Result property and the get/set pair all read and write the
 * same private field.
 */
using System;
using Sfs2X.Protocol.Serialization;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	public class H2hSearchGameResponse : SerializableSFSType {
		public H2hSearchGameResponse()
			: base() {
		}

		public H2hSearchGameResponse(ErrorData result)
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
			return Equals((H2hSearchGameResponse)obj);
		}

		protected Boolean Equals(H2hSearchGameResponse other) {
			// Casting both sides to object makes this a reference test, so two responses are equal
			// only when they hold the same ErrorData instance or both hold null.
			return (object)result == (object)other.result;
		}

		public override int GetHashCode() {
			unchecked {
				int hashCode = 0;
				// The seed is 0, so 0 * 397 drops out and the hash is ErrorData's own hash, or 0
				// for a null result.
				hashCode = (hashCode * 397) ^ (result != null ? result.GetHashCode() : 0);
				return hashCode;
			}
		}

	}
}
