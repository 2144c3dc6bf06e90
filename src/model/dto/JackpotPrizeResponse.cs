/*
 * Carries a map from string keys to double prize values in an untyped Hashtable. The
 * Json.NET-facing JackpotPrizes property converts between that table and a typed Dictionary, while
 * the constructor and getJackpotPrizes/setJackpotPrizes pass the Hashtable itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Protocol.Serialization;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	public class JackpotPrizeResponse : SerializableSFSType {
		public JackpotPrizeResponse()
			: base() {
		}

		public JackpotPrizeResponse(Hashtable jackpotPrizes)
			: base() {
			this.jackpotPrizes = jackpotPrizes;
		}

		private Hashtable jackpotPrizes;

		[JsonProperty("jackpotPrizes")]
		public Dictionary<String, double> JackpotPrizes {
			get {
				if (this.jackpotPrizes == null)
					return null;
				// Each value is unboxed with a direct cast, so a value stored as a boxed int or
				// float rather than a double throws InvalidCastException. A new Dictionary is
				// built on every read.
				return this.jackpotPrizes.Cast<DictionaryEntry>()
						.ToDictionary(e => (String)e.Key, e => (double)e.Value);
			}
			set {
				// new Hashtable(value) copies the entries, so later edits to the caller's
				// dictionary do not show here.
				jackpotPrizes = value == null ? null : new Hashtable(value);
			}
		}

		//GETTERS AND SETTERS
		public Hashtable getJackpotPrizes() {
			return jackpotPrizes;
		}

		public void setJackpotPrizes(Hashtable value) {
			this.jackpotPrizes = value;
		}

		public override Boolean Equals(Object obj) {
			if (ReferenceEquals(null, obj))
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			if (obj.GetType() != this.GetType())
				return false;
			return Equals((JackpotPrizeResponse)obj);
		}

		protected Boolean Equals(JackpotPrizeResponse other) {
			// Hashtable has no == overload, so this compares table instances, not their contents.
			return jackpotPrizes == other.jackpotPrizes;
		}

		public override int GetHashCode() {
			unchecked {
				int hashCode = 0;
				hashCode = (hashCode * 397) ^ (jackpotPrizes != null ? jackpotPrizes.GetHashCode() : 0);
				return hashCode;
			}
		}

	}
}
