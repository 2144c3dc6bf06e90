/*
 * Carries a single int room id, through a Json.NET-named property and matching get/set methods
 * over one field.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	public class TournamentGameMatchedPush:SerializableSFSType {

		private int roomId;

        public TournamentGameMatchedPush() { }

		public TournamentGameMatchedPush(int roomId) { 
			this.roomId = roomId;
		}

		[JsonProperty("roomId")]
		public 	int RoomId  {
			get { return  this.roomId; }
			set { this.roomId=value; }
		}

		public int getRoomId() {
			return this.roomId;
		}

		public void setRoomId(int value) {
			this.roomId = value;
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
			return this.Equals((TournamentGameMatchedPush) obj);
		}

		protected bool Equals(TournamentGameMatchedPush other)
		{
			return this.roomId == other.roomId;
		}
		/// <summary>
		/// With one int field, the result is the room id itself, because int.GetHashCode returns
		/// the value and 0 maps to 0; room 42 hashes to 42.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int result = 0;
				result = result * 397 ^ (this.roomId != 0 ? this.roomId.GetHashCode() : 0);
				return result;
			}
		}
	}
}
