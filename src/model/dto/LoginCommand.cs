/*
 * Holds a login command's data: a socialNumberId, first and last name, birthday, email, auth
 * token, gender and social network types, and a list of OptionParameter key/value pairs. Gender
 * and network are stored as ints. One constructor takes them as the GenderType and
 * SocialNetworkType enums and casts them, the other takes raw ints. The JSON properties show them
 * as enums and the options as typed OptionParameter items. The get/set methods expose the raw ints
 * and the stored ArrayList. Equality and hashing span all nine fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class LoginCommand : SerializableSFSType {

		private string socialNumberId;		
		private string firstName;		
		private string lastName;		
		/// <summary>
		/// The birthday is kept as free text; no format is checked or parsed here.
		/// </summary>
		private string birthday;		
		private string email;		
		private string authToken;		
		/// <summary>
		/// Stored as an int so that the enum view and the raw-number view share one field. Any int
		/// is accepted, including numbers that no GenderType member names.
		/// </summary>
		private int genderType;		
		private int socialNetworkType;		
		private ArrayList options;

    public LoginCommand() { }

    /// <summary>
    /// Casting each enum to int gives the same stored state as passing the matching numbers to the
    /// int overload below.
    /// </summary>
    public LoginCommand(string socialNumberId, string firstName, string lastName, string birthday, string email, string authToken, GenderType genderType, SocialNetworkType socialNetworkType, ArrayList options)
    {
        this.socialNumberId = socialNumberId;
        this.firstName = firstName;
        this.lastName = lastName;
        this.birthday = birthday;
        this.email = email;
        this.authToken = authToken;
        this.genderType = (int)genderType;
        this.socialNetworkType = (int)socialNetworkType;
        this.options = options;
    }

    /// <summary>
    /// Stores the two type numbers unchanged, with no check that they match defined enum members.
    /// </summary>
    public LoginCommand(string socialNumberId, string firstName, string lastName, string birthday, string email, string authToken, int genderType, int socialNetworkType, ArrayList options)
    {
        this.socialNumberId = socialNumberId;
        this.firstName = firstName;
        this.lastName = lastName;
        this.birthday = birthday;
        this.email = email;
        this.authToken = authToken;
        this.genderType = genderType;
        this.socialNetworkType = socialNetworkType;
        this.options = options;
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

		[JsonProperty("email")]
		public string Email {
			get { 
				return email; 
			} 
			set {
				email = value;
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

		[JsonProperty("genderType")]
		public GenderType GenderType
		{
			get
			{
				// Casting an int to an enum does not check that a member exists. An unknown number
				// such as 99 comes back as a GenderType holding 99 instead of failing.
				return (GenderType)genderType;
			}
			set
			{
				genderType = (int) value;
			}
		}

		[JsonProperty("socialNetworkType")]
		public SocialNetworkType SocialNetworkType
		{
			get
			{
				return (SocialNetworkType)socialNetworkType;
			}
			set
			{
				socialNetworkType = (int) value;
			}
		}

		[JsonProperty("options")]
		public IEnumerable<OptionParameter> Options {
			get { 
				// Each read returns a new typed list, so changes to it are not stored. An
				// ArrayList element that is not an OptionParameter throws InvalidCastException
				// here.
				return options == null ? null : options.Cast<OptionParameter>().ToList(); 
			} 
			set {
				// Copies the items into a fresh ArrayList, so the caller's collection stays
				// separate. A null value stores null.
				options = value == null ? null : new ArrayList(value.ToList());
			}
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
			public string getEmail()
		{
			return this.email;
		}

					public  void	setEmail(string value)
		{
			this.email = value;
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
			/// Returns the raw stored number, while the GenderType property returns the same value
			/// cast to the enum.
			/// </summary>
			public int getGenderType()
		{
			return this.genderType;
		}

					public  void	setGenderType(int value)
		{
			this.genderType = value;
		}
			public int getSocialNetworkType()
		{
			return this.socialNetworkType;
		}

					public  void	setSocialNetworkType(int value)
		{
			this.socialNetworkType = value;
		}
			/// <summary>
			/// Returns the stored ArrayList itself. Edits through it change this command and any
			/// other code holding the same list.
			/// </summary>
			public ArrayList getOptions()
		{
			return this.options;
		}

					public  void	setOptions(ArrayList value)
		{
			this.options = value;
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
            return Equals((LoginCommand) obj);
        }

        protected bool Equals(LoginCommand other)
        {
            // The options are compared with object.Equals, and ArrayList does not override it. Two
            // commands with option lists holding equal items still differ unless they share one
            // list instance, and the hash follows the same reference rule.
            return string.Equals(socialNumberId, other.socialNumberId) && string.Equals(firstName, other.firstName) && string.Equals(lastName, other.lastName) && string.Equals(birthday, other.birthday) && string.Equals(email, other.email) && string.Equals(authToken, other.authToken) && genderType == other.genderType && socialNetworkType == other.socialNetworkType && Equals(options, other.options);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Null strings add 0. Each step multiplies by 397 and XORs in the next field,
                // wrapping on overflow inside unchecked.
                var hashCode = (socialNumberId != null ? socialNumberId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (firstName != null ? firstName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (lastName != null ? lastName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (birthday != null ? birthday.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (email != null ? email.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (authToken != null ? authToken.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ genderType;
                hashCode = (hashCode * 397) ^ socialNetworkType;
                hashCode = (hashCode * 397) ^ (options != null ? options.GetHashCode() : 0);
                return hashCode;
            }
        }
	}
}
