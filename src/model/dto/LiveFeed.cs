/*
 * Carries one live-feed entry: a user id, first and last name, an image string, a long date value
 * and an integer score. Each private field can be reached through a JsonProperty property that
 * sets its JSON key and through a get/set method pair on the same field. Equality and hashing
 * cover all six fields.
 */
using System;
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class LiveFeed : SerializableSFSType {

		private long userId;			
		private string firstName;		
		private string lastName;		
		private string userImage;		
		/// <summary>
		/// The date is a plain long. Nothing here sets its unit or epoch, so every reader and
		/// writer has to use the same one.
		/// </summary>
		private long date;		
		private int score;

    /// <summary>
    /// Leaves the strings null and the numbers zero until the setters or properties fill them.
    /// </summary>
    public LiveFeed() { }

    public LiveFeed(long userId, string firstName, string lastName, string userImage, long date, int score)
    {
        this.userId = userId;
        this.firstName = firstName;
        this.lastName = lastName;
        this.userImage = userImage;
        this.date = date;
        this.score = score;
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

		[JsonProperty("userImage")]
		public string UserImage {
			get { 
				return userImage; 
			} 
			set {
				userImage = value;
			}
		}

		[JsonProperty("date")]
		public long Date {
			get { 
				return date; 
			} 
			set {
				date = value;
			}
		}

		[JsonProperty("score")]
		public int Score {
			get { 
				return score; 
			} 
			set {
				score = value;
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
			public string getUserImage()
		{
			return this.userImage;
		}

					public  void	setUserImage(string value)
		{
			this.userImage = value;
		}
			public long getDate()
		{
			return this.date;
		}

					public  void	setDate(long value)
		{
			this.date = value;
		}
			public int getScore()
		{
			return this.score;
		}

					public  void	setScore(int value)
		{
			this.score = value;
		}
		
		
		/// <summary>
		/// The same runtime type is required, so a subclass instance never equals a LiveFeed. Null
		/// gives false and the same reference gives true without any fields being compared.
		/// </summary>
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
            return Equals((LiveFeed) obj);
        }

        protected bool Equals(LiveFeed other)
        {
            // Every field must match exactly. The strings use ordinal string.Equals, under which
            // two nulls are equal and a null never equals a non-null string.
            return userId == other.userId && string.Equals(firstName, other.firstName) && string.Equals(lastName, other.lastName) && string.Equals(userImage, other.userImage) && date == other.date && score == other.score;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Null strings add 0 to the hash. For userId 1 with both names null, the running
                // hash is 1 at the start, then 397, then 157609. The unchecked block lets the
                // later multiplications wrap.
                var hashCode = userId.GetHashCode();
                hashCode = (hashCode * 397) ^ (firstName != null ? firstName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (lastName != null ? lastName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (userImage != null ? userImage.GetHashCode() : 0);
                // long.GetHashCode XORs the high 32 bits into the low 32 bits, so the whole date
                // value affects the hash.
                hashCode = (hashCode * 397) ^ date.GetHashCode();
                hashCode = (hashCode * 397) ^ score;
                return hashCode;
            }
        }
	}
}
