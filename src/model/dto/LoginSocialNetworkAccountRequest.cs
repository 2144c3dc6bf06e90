/*
 * Carries a request that pairs a guest id with social-network account data: a socialNumberId,
 * first and last name, birthday, auth token and network type. The network type is stored as an
 * int. One constructor takes the SocialNetworkType enum and casts it, the other takes the raw int,
 * and the JSON property converts between the int and the enum. The get/set methods reach the same
 * fields, and getSocialNetworkType returns the raw int. Equality compares all seven fields.
 */
using System;
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class LoginSocialNetworkAccountRequest : SerializableSFSType {

		private string guestId;		
		private string socialNumberId;		
		private string firstName;		
		private string lastName;		
		private string birthday;		
		private string authToken;		
		/// <summary>
		/// Kept as a number so that the enum view and the int view share one field. No range check
		/// applies.
		/// </summary>
		private int socialNetworkType;

        public LoginSocialNetworkAccountRequest() { }

        /// <summary>
        /// The enum argument is cast to int on the way in. The stored state matches what the int
        /// overload would store for the same number.
        /// </summary>
        public LoginSocialNetworkAccountRequest( string guestId,  string socialNumberId,  string firstName,  string lastName,  string birthday,  string authToken,  SocialNetworkType socialNetworkType)
        {
            this.guestId = guestId;
            this.socialNumberId = socialNumberId;
            this.firstName = firstName;
            this.lastName = lastName;
            this.birthday = birthday;
            this.authToken = authToken;
            this.socialNetworkType = (int)socialNetworkType;
        }

        /// <summary>
        /// Stores the type number unchanged. A number outside SocialNetworkType's members is kept
        /// as it is.
        /// </summary>
        public LoginSocialNetworkAccountRequest(string guestId, string socialNumberId, string firstName, string lastName, string birthday, string authToken, int socialNetworkType)
        {
            this.guestId = guestId;
            this.socialNumberId = socialNumberId;
            this.firstName = firstName;
            this.lastName = lastName;
            this.birthday = birthday;
            this.authToken = authToken;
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

		[JsonProperty("socialNumberId")]
		public string SocialNumberId {
			get { 
				return socialNumberId; 
			} 
			set {
				socialNumberId = value;
			}
		}

		[JsonProperty("firstName")]
		public string FirstName {
			get { 
				return firstName; 
			} 
			set {
				firstName = value;
			}
		}

		[JsonProperty("lastName")]
		public string LastName {
			get { 
				return lastName; 
			} 
			set {
				lastName = value;
			}
		}

		[JsonProperty("birthday")]
		public string Birthday {
			get { 
				return birthday; 
			} 
			set {
				birthday = value;
			}
		}

		[JsonProperty("authToken")]
		public string AuthToken {
			get { 
				return authToken; 
			} 
			set {
				authToken = value;
			}
		}

		[JsonProperty("socialNetworkType")]
		public SocialNetworkType SocialNetworkType
		{
			get
			{
				// The cast back to the enum is not checked, so an unnamed number comes out as an
				// enum value that holds that number.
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
			public string getSocialNumberId()
		{
			return this.socialNumberId;
		}

					public  void	setSocialNumberId(string value)
		{
			this.socialNumberId = value;
		}
			public string getFirstName()
		{
			return this.firstName;
		}

					public  void	setFirstName(string value)
		{
			this.firstName = value;
		}
			public string getLastName()
		{
			return this.lastName;
		}

					public  void	setLastName(string value)
		{
			this.lastName = value;
		}
			public string getBirthday()
		{
			return this.birthday;
		}

					public  void	setBirthday(string value)
		{
			this.birthday = value;
		}
			public string getAuthToken()
		{
			return this.authToken;
		}

					public  void	setAuthToken(string value)
		{
			this.authToken = value;
		}
			/// <summary>
			/// Returns the raw stored int, not the enum that the SocialNetworkType property gives.
			/// </summary>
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
            return Equals((LoginSocialNetworkAccountRequest) obj);
        }

        protected bool Equals(LoginSocialNetworkAccountRequest other)
        {
            // Every string uses ordinal string.Equals, where null matches only null. The network
            // type is compared as a plain int.
            return string.Equals(guestId, other.guestId) && string.Equals(socialNumberId, other.socialNumberId) && string.Equals(firstName, other.firstName) && string.Equals(lastName, other.lastName) && string.Equals(birthday, other.birthday) && string.Equals(authToken, other.authToken) && socialNetworkType == other.socialNetworkType;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Null strings add 0. A request with every string null hashes to the network type
                // alone, for example 2 for type 2, because 0*397 stays 0 at each step.
                int hashCode = (guestId != null ? guestId.GetHashCode() : 0);
                hashCode = (hashCode * 397)^(socialNumberId != null ? socialNumberId.GetHashCode() : 0);
                hashCode = (hashCode * 397)^(firstName != null ? firstName.GetHashCode() : 0);
                hashCode = (hashCode * 397)^(lastName != null ? lastName.GetHashCode() : 0);
                hashCode = (hashCode * 397)^(birthday != null ? birthday.GetHashCode() : 0);
                hashCode = (hashCode * 397)^(authToken != null ? authToken.GetHashCode() : 0);
                hashCode = (hashCode * 397)^socialNetworkType;
                return hashCode;
            }
        }
	}
}
