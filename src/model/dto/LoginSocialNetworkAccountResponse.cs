/*
 * Holds a reply with two flags, margeStatus and provideBonus, and an ErrorData result object. The
 * fields can be reached through JsonProperty properties and through accessor methods, and the two
 * boolean getters use an is prefix. The flags are compared by value, but the result is compared by
 * reference.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class LoginSocialNetworkAccountResponse : SerializableSFSType {

		private bool margeStatus;		
		private bool provideBonus;		
		private ErrorData result;

			/// <summary>
			/// Both flags start false and the result starts null.
			/// </summary>
			public LoginSocialNetworkAccountResponse() { }

			public LoginSocialNetworkAccountResponse( bool margeStatus,  bool provideBonus,  ErrorData result)
			{
					this.margeStatus = margeStatus;
					this.provideBonus = provideBonus;
					this.result = result;
			}

			 [JsonProperty("margeStatus")]
		public bool MargeStatus {
			get { 
				return margeStatus; 
			} 
			set {
				margeStatus = value;
			}
		}

			 [JsonProperty("provideBonus")]
		public bool ProvideBonus {
			get { 
				return provideBonus; 
			} 
			set {
				provideBonus = value;
			}
		}

			 [JsonProperty("result")]
		public ErrorData Result {
			get { 
				return result; 
			} 
			set {
				result = value;
			}
		}
	
	
		public bool isMargeStatus()
		{
			return this.margeStatus;
		}

					public  void	setMargeStatus(bool value)
		{
			this.margeStatus = value;
		}
			public bool isProvideBonus()
		{
			return this.provideBonus;
		}

					public  void	setProvideBonus(bool value)
		{
			this.provideBonus = value;
		}
			public ErrorData getResult()
		{
			return this.result;
		}

					public  void	setResult(ErrorData value)
		{
			this.result = value;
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
            return Equals((LoginSocialNetworkAccountResponse) obj);
        }

        protected bool Equals(LoginSocialNetworkAccountResponse other)
        {
            // The result must be the very same ErrorData instance. Two separately built results
            // with the same contents make the responses unequal. The hash stays consistent with
            // this, since one instance always gives one hash code.
            return margeStatus == other.margeStatus && provideBonus == other.provideBonus && ReferenceEquals(result, other.result);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // bool hashes to 1 for true and 0 for false. With both flags true and a null
                // result, the hash is 1*397 XOR 1 = 396, then 396*397 = 157212.
                var hashCode = margeStatus.GetHashCode();
                hashCode = (hashCode * 397) ^ provideBonus.GetHashCode();
                hashCode = (hashCode * 397) ^ (result != null ? result.GetHashCode() : 0);
                return hashCode;
            }
        }
	}
}
