/*
 * Carries a guest id and a social network type, with the type stored as an int. One constructor
 * takes the SocialNetworkType enum and casts it to int, the other takes the raw number. The JSON
 * property turns the int back into the enum, while getSocialNetworkType returns the int. Equality
 * requires the same runtime type, the same guestId under ordinal comparison, and the same number.
 */
using System;
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class LogoutSocialNetworkAccountRequest : SerializableSFSType {

		private string guestId;		
		private int socialNetworkType;

    public LogoutSocialNetworkAccountRequest() { }

    /// <summary>
    /// The cast stores the enum's underlying number, the same value the int overload would store.
    /// </summary>
    public LogoutSocialNetworkAccountRequest(string guestId, SocialNetworkType socialNetworkType)
    {
        this.guestId = guestId;
        this.socialNetworkType = (int)socialNetworkType;
    }

    public LogoutSocialNetworkAccountRequest(string guestId, int socialNetworkType)
    {
        this.guestId = guestId;
        this.socialNetworkType = socialNetworkType;
    }

    [JsonProperty("guestId")]
        public string GuestId {
			get { 
				return guestId; 
			} 
			set {
				guestId = value;
			}
		}

		[JsonProperty("socialNetworkType")]
		public SocialNetworkType SocialNetworkType
		{
			get
			{
				// The cast is not checked, so a stored number that no member names is returned as
				// an enum holding that number.
				return (SocialNetworkType)socialNetworkType;
			}
			set
			{
				socialNetworkType = (int)value;
			}
		}
			public string getGuestId()
		{
			return this.guestId;
		}

					public  void	setGuestId(string value)
		{
			this.guestId = value;
		}
			public int getSocialNetworkType()
		{
			return this.socialNetworkType;
		}

					public  void	setSocialNetworkType(int value)
		{
			this.socialNetworkType = value;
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
            return Equals((LogoutSocialNetworkAccountRequest) obj);
        }

        protected bool Equals(LogoutSocialNetworkAccountRequest other)
        {
            // Null matches only null for guestId. The type is compared as a plain int.
            return string.Equals(guestId, other.guestId) && socialNetworkType == other.socialNetworkType;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // With a null guestId the hash is just the type number, for example 3 for type 3,
                // because 0*397 is 0.
                var hashCode = (guestId != null ? guestId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ socialNetworkType;
                return hashCode;
            }
        }
	}
}
