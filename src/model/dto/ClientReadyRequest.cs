using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	/// <summary>
	/// Tells the game server that this client has loaded the game and is ready to play; it carries
	/// no fields. Answered by ClientReadyResponse.
	/// </summary>
	public class ClientReadyRequest : SerializableSFSType {

		public ClientReadyRequest() {
		}

		public override bool Equals(object obj) {
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			return obj.GetType() == this.GetType();
		}

		public override int GetHashCode() {
			return 0;
		}
	}
}
