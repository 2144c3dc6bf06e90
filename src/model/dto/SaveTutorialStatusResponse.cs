/*
 * Carries one ErrorData result for the save-tutorial reply, through a Json.NET-named property and
 * parallel get/set methods over the same field.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	public class SaveTutorialStatusResponse:SerializableSFSType {

		private ErrorData result;

        public SaveTutorialStatusResponse() { }

		public SaveTutorialStatusResponse(ErrorData result) { 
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
			return this.Equals((SaveTutorialStatusResponse) obj);
		}

		/// <summary>
		/// Compares result by reference, so two responses holding separately created but identical
		/// ErrorData objects are not equal.
		/// </summary>
		protected bool Equals(SaveTutorialStatusResponse other)
		{
			return object.ReferenceEquals(this.result, other.result);
		}
		/// <summary>
		/// The local named result hides the field, which is why the field is read as this.result.
		/// With one field, the outcome is ErrorData's hash, or 0 when result is null.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int result = 0;
				result = result * 397 ^ (this.result != null ? this.result.GetHashCode() : 0);
				return result;
			}
		}
	}
}
