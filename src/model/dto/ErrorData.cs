using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	/// <summary>
	/// Outcome of a server operation: a code, 0 for success, and a message. The code is stored as
	/// an int so it travels as a plain number.
	/// </summary>
	public class ErrorData : SerializableSFSType {

		private int errorCode;
		private string errorMessage;

		public ErrorData() { }

		public ErrorData(ErrorCode errorCode, string errorMessage) {
			this.errorCode = (int)errorCode;
			this.errorMessage = errorMessage;
		}

		[JsonProperty("errorCode")]
		public ErrorCode ErrorCode {
			get { return (ErrorCode)errorCode; }
			set { errorCode = (int)value; }
		}

		[JsonProperty("errorMessage")]
		public string ErrorMessage {
			get { return errorMessage; }
			set { errorMessage = value; }
		}

		public override bool Equals(object obj) {
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((ErrorData)obj);
		}

		protected bool Equals(ErrorData other) {
			return errorCode == other.errorCode && string.Equals(errorMessage, other.errorMessage);
		}

		public override int GetHashCode() {
			unchecked {
				return (errorCode * 397) ^ (errorMessage != null ? errorMessage.GetHashCode() : 0);
			}
		}
	}
}
