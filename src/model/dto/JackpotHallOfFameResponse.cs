/*
 * Carries a page of JackpotHallOfFame rows, one extra row under "me" and a total size. The rows
 * sit in an untyped ArrayList. The Json.NET-facing Result property converts to and from a typed
 * list, while the constructor and getResult/setResult hand the ArrayList itself in and out.
 * Equality treats the list and the extra row as references and totalSize as a value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Protocol.Serialization;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	public class JackpotHallOfFameResponse : SerializableSFSType {
		public JackpotHallOfFameResponse()
			: base() {
		}

		public JackpotHallOfFameResponse(ArrayList result, JackpotHallOfFame me, int totalSize)
			: base() {
			this.result = result;
			this.me = me;
			this.totalSize = totalSize;
		}

		private ArrayList result;
		private JackpotHallOfFame me;
		private Int32 totalSize;

		[JsonProperty("result")]
		public IEnumerable<JackpotHallOfFame> Result {
			get {
				// Each read builds a new List, so edits to the returned list never reach this
				// object. Cast throws InvalidCastException if the ArrayList holds anything that is
				// not a JackpotHallOfFame.
				return this.result == null
					? null
					: this.result.Cast<JackpotHallOfFame>().ToList();
			}
			set {
				// The incoming sequence is copied into a fresh ArrayList, so later changes to the
				// caller's collection are not seen here. A null input leaves the field null.
				this.result = value == null
					? null
					: new ArrayList(value.ToList());
			}
		}

		[JsonProperty("me")]
		public JackpotHallOfFame Me {
			get {
				return me;
			}

			set {
				this.me = value;
			}
		}

		[JsonProperty("totalSize")]
		public int TotalSize {
			get {
				return totalSize;
			}

			set {
				this.totalSize = value;
			}
		}

		//GETTERS AND SETTERS
		public ArrayList getResult() {
			// Unlike Result, this returns the stored ArrayList itself, so changes made through it
			// alter this response.
			return result;
		}

		public void setResult(ArrayList value) {
			this.result = value;
		}

		public JackpotHallOfFame getMe() {
			return me;
		}

		public void setMe(JackpotHallOfFame value) {
			this.me = value;
		}

		public int getTotalSize() {
			return totalSize;
		}

		public void setTotalSize(int value) {
			this.totalSize = value;
		}

		public override Boolean Equals(Object obj) {
			if (ReferenceEquals(null, obj))
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			if (obj.GetType() != this.GetType())
				return false;
			return Equals((JackpotHallOfFameResponse)obj);
		}

		protected Boolean Equals(JackpotHallOfFameResponse other) {
			// result and me compare by reference, so responses holding equal but separately built
			// lists or rows are not equal. Only totalSize compares by value.
			return result == other.result && (object)me == (object)other.me && totalSize == other.totalSize;
		}

		public override int GetHashCode() {
			unchecked {
				int hashCode = 0;
				// ArrayList does not override GetHashCode, so this term follows the list instance,
				// in step with the reference test in Equals.
				hashCode = (hashCode * 397) ^ (result != null ? result.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (me != null ? me.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (totalSize != 0 ? totalSize.GetHashCode() : 0);
				return hashCode;
			}
		}

	}
}
