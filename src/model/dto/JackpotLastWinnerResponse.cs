/*
 * Wraps one LastWinner under the key "winner". The constructor, the Winner property and the
 * get/set pair all share the same field.
 */
using System;
using Sfs2X.Protocol.Serialization;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	public class JackpotLastWinnerResponse : SerializableSFSType {
		public JackpotLastWinnerResponse()
			: base() {
		}

		public JackpotLastWinnerResponse(LastWinner winner)
			: base() {
			this.winner = winner;
		}

		private LastWinner winner;

		[JsonProperty("winner")]
		public LastWinner Winner {
			get {
				return winner;
			}

			set {
				this.winner = value;
			}
		}

		//GETTERS AND SETTERS
		public LastWinner getWinner() {
			return winner;
		}

		public void setWinner(LastWinner value) {
			this.winner = value;
		}

		public override Boolean Equals(Object obj) {
			if (ReferenceEquals(null, obj))
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			if (obj.GetType() != this.GetType())
				return false;
			return Equals((JackpotLastWinnerResponse)obj);
		}

		protected Boolean Equals(JackpotLastWinnerResponse other) {
			// LastWinner defines no == operator, so this is a reference test. Responses are equal
			// only when both hold the same LastWinner instance or both hold null, even though
			// LastWinner.Equals compares field by field.
			return winner == other.winner;
		}

		public override int GetHashCode() {
			unchecked {
				int hashCode = 0;
				// Uses LastWinner's field-based hash, so two responses with equal winners hash
				// alike even when Equals returns false for them.
				hashCode = (hashCode * 397) ^ (winner != null ? winner.GetHashCode() : 0);
				return hashCode;
			}
		}

	}
}
