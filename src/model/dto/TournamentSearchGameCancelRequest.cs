/*
 * Carries a template id and a round id as two ints. It has Json.NET-named properties and matching
 * get/set methods, and equality compares both by value.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	public class TournamentSearchGameCancelRequest:SerializableSFSType {

		private int templateId;
		private int roundId;

        public TournamentSearchGameCancelRequest() { }

		public TournamentSearchGameCancelRequest(int templateId, int roundId) { 
			this.templateId = templateId;
			this.roundId = roundId;
		}

		[JsonProperty("templateId")]
		public 	int TemplateId  {
			get { return  this.templateId; }
			set { this.templateId=value; }
		}

		[JsonProperty("roundId")]
		public 	int RoundId  {
			get { return  this.roundId; }
			set { this.roundId=value; }
		}

		public int getTemplateId() {
			return this.templateId;
		}

		public void setTemplateId(int value) {
			this.templateId = value;
		}

		public int getRoundId() {
			return this.roundId;
		}

		public void setRoundId(int value) {
			this.roundId = value;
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
			return this.Equals((TournamentSearchGameCancelRequest) obj);
		}

		protected bool Equals(TournamentSearchGameCancelRequest other)
		{
			return this.templateId == other.templateId
			 && this.roundId == other.roundId;
		}
		/// <summary>
		/// Example: templateId 2 and roundId 3 give 0*397^2 = 2, then 2*397 = 794, and 794^3 = 793.
		/// Swapping the two gives 3*397 = 1191, and 1191^2 = 1189, so the order of the fields
		/// changes the hash.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int result = 0;
				result = result * 397 ^ (this.templateId != 0 ? this.templateId.GetHashCode() : 0);
				result = result * 397 ^ (this.roundId != 0 ? this.roundId.GetHashCode() : 0);
				return result;
			}
		}
	}
}
