/*
 * Holds a login reply of two longs, a user id and a session id. They are exposed through
 * JsonProperty properties and through get/set methods on the same fields. Two replies are equal
 * only when both ids match and both objects have the same runtime type.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class LoginCommandResponse : SerializableSFSType {

		private long userId;			
		private long sessionId;

    /// <summary>
    /// Both ids stay 0 until they are set.
    /// </summary>
    public LoginCommandResponse() { }

    public LoginCommandResponse(long userId, long sessionId)
    {
        this.userId = userId;
        this.sessionId = sessionId;
    }

    [JsonProperty("userId")]
        public long UserId {
			get { 
				return userId; 
			} 
			set {
				userId = value;
			}
		}

		[JsonProperty("sessionId")]
		public long SessionId {
			get { 
				return sessionId; 
			} 
			set {
				sessionId = value;
			}
		}


			public long getUserId()
		{
			return this.userId;
		}

					public  void	setUserId(long value)
		{
			this.userId = value;
		}
			public long getSessionId()
		{
			return this.sessionId;
		}

					public  void	setSessionId(long value)
		{
			this.sessionId = value;
		}
		
		
		public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((LoginCommandResponse) obj);
        }

        protected bool Equals(LoginCommandResponse other)
        {
            // Both ids must match. Swapping the user and session values gives a different object.
            return userId == other.userId && sessionId == other.sessionId;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A small non-negative long hashes to itself. So userId 3 with sessionId 4 gives
                // 3*397 = 1191, and 1191 XOR 4 = 1187. Larger values wrap under unchecked.
                int hashCode = userId.GetHashCode();
                hashCode = (hashCode * 397)^sessionId.GetHashCode();
                return hashCode;
            }
        }
	}
}
