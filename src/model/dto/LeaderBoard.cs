/*
 * Holds one leaderboard row as a data object marked SerializableSFSType: a user id, first and last
 * name, balance, level and avatar. Each private field can be reached two ways. One is a
 * JsonProperty property, whose attribute sets the JSON key. The other is a Java-style get/set
 * method pair. Both read and write the same field, so a change made through one shows through the
 * other. Equality and hashing go by value over all six fields.
 */
using System;
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class LeaderBoard : SerializableSFSType {

		private long userId;			
		private string firstName;		
		private string lastName;		
		private double balance;		
		private int level;		
		private string avatar;

        /// <summary>
        /// The empty constructor leaves every string null and every number zero, so an instance can
        /// be created first and filled later through the setters or properties.
        /// </summary>
        public LeaderBoard() { }

        public LeaderBoard(long userId, string firstName, string lastName, double balance, int level, string avatar)
        {
            this.userId = userId;
            this.firstName = firstName;
            this.lastName = lastName;
            this.balance = balance;
            this.level = level;
            this.avatar = avatar;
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

		[JsonProperty("balance")]
		public double Balance {
			get { 
				return balance; 
			} 
			set {
				balance = value;
			}
		}

		[JsonProperty("level")]
		public int Level {
			get { 
				return level; 
			} 
			set {
				level = value;
			}
		}

		[JsonProperty("avatar")]
		public string Avatar {
			get { 
				return avatar; 
			} 
			set {
				avatar = value;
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
			public double getBalance()
		{
			return this.balance;
		}

					public  void	setBalance(double value)
		{
			this.balance = value;
		}
			public int getLevel()
		{
			return this.level;
		}

					public  void	setLevel(int value)
		{
			this.level = value;
		}
			public string getAvatar()
		{
			return this.avatar;
		}

					public  void	setAvatar(string value)
		{
			this.avatar = value;
		}
		
		
		/// <summary>
		/// A null argument gives false and the same reference gives true, both before any field is
		/// read. The exact GetType check means a subclass instance never equals a LeaderBoard, even
		/// when every field matches.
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
            return Equals((LeaderBoard) obj);
        }

        protected bool Equals(LeaderBoard other)
        {
            // Strings go through string.Equals, which is ordinal and treats two nulls as equal.
            // The balance uses ==, so a NaN balance matches nothing, not even another NaN, and
            // such an object equals itself only through the reference shortcut above.
            return userId == other.userId && string.Equals(firstName, other.firstName) && string.Equals(lastName, other.lastName) && balance == other.balance && level == other.level && string.Equals(avatar, other.avatar);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each later step multiplies the running hash by 397 and XORs in the next field.
                // The unchecked block makes overflow wrap instead of throw. For example, userId 5
                // starts the hash at 5, the next step gives 1985 XOR the firstName hash, and a
                // null string adds 0.
                var hashCode = userId.GetHashCode();
                hashCode = (hashCode * 397) ^ (firstName != null ? firstName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (lastName != null ? lastName.GetHashCode() : 0);
                // Under ==, 0.0 and -0.0 compare equal. Sending any zero balance to 0 keeps such
                // equal objects on one hash, however double.GetHashCode treats the two zeros.
                hashCode = (hashCode * 397) ^ (balance != 0d ? balance.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ level;
                hashCode = (hashCode * 397) ^ (avatar != null ? avatar.GetHashCode() : 0);
                return hashCode;
            }
        }
	}
}
