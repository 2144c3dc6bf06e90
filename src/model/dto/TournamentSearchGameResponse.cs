/*
 * Carries one ErrorData result for the reply to a search request, through a Json.NET-named
 * property and parallel get/set methods over the same field.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	public class TournamentSearchGameResponse:SerializableSFSType {

		private ErrorData result;

        public TournamentSearchGameResponse() { }

		public TournamentSearchGameResponse(ErrorData result) { 
			this.result = result;
		}

		[JsonProperty("result")]
		public 	ErrorData Result  {
			get { return  this.result; }
			set { this.result=value; }
		}

		public ErrorData getResult() {
			return this.result;
		}

		public void setResult(ErrorData value) {
			this.result = value;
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
			return this.Equals((TournamentSearchGameResponse) obj);
		}

		protected bool Equals(TournamentSearchGameResponse other)
		{
			// Compares result by reference, not by ErrorData content, so only responses that share
			// one ErrorData instance are equal.
			return object.ReferenceEquals(this.result, other.result);
		}
		public override int GetHashCode()
		{
			unchecked
			{
				// The local named result hides the field, so the field is read as this.result. The
				// outcome is ErrorData's hash, or 0 for null.
				int result = 0;
				result = result * 397 ^ (this.result != null ? this.result.GetHashCode() : 0);
				return result;
			}
		}
	}
}
