using System;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	/// <summary>
	/// Asks the BONUS service to collect the hourly bonus; it carries no fields.
	/// </summary>
	public class CollectBonusRequest : SerializableSFSType {
		public CollectBonusRequest()
			: base() {
		}

		public override Boolean Equals(Object obj) {
			if (ReferenceEquals(null, obj))
				return false;
			return obj.GetType() == this.GetType();
		}

		public override int GetHashCode() {
			return 0;
		}
	}
}
