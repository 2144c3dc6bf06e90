/*
 * Carries a long tournament id and an int round id, with Json.NET-named properties and matching
 * get/set methods. Unlike the cancel request, the first id is a long here and is named
 * tournamentId, so the two types are not interchangeable on the wire.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	public class TournamentSearchGameRequest:SerializableSFSType {

		private long tournamentId;
		private int roundId;

        public TournamentSearchGameRequest() { }

		public TournamentSearchGameRequest(long tournamentId, int roundId) { 
			this.tournamentId = tournamentId;
			this.roundId = roundId;
		}

		[JsonProperty("tournamentId")]
		public 	long TournamentId  {
			get { return  this.tournamentId; }
			set { this.tournamentId=value; }
		}

		[JsonProperty("roundId")]
		public 	int RoundId  {
			get { return  this.roundId; }
			set { this.roundId=value; }
		}

		public long getTournamentId() {
			return this.tournamentId;
		}

		public void setTournamentId(long value) {
			this.tournamentId = value;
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
			return this.Equals((TournamentSearchGameRequest) obj);
		}

		protected bool Equals(TournamentSearchGameRequest other)
		{
			// Both ids are compared by value; the Equals(object) check above has already ruled out
			// null and other types.
			return this.tournamentId == other.tournamentId
			 && this.roundId == other.roundId;
		}
		public override int GetHashCode()
		{
			unchecked
			{
				int result = 0;
				// long.GetHashCode XORs the high 32 bits into the low 32, so ids beyond the int
				// range still spread across hashes. An id of 5 hashes to 5.
				result = result * 397 ^ (this.tournamentId != 0 ? this.tournamentId.GetHashCode() : 0);
				result = result * 397 ^ (this.roundId != 0 ? this.roundId.GetHashCode() : 0);
				return result;
			}
		}
	}
}
