/*
 * Wraps a single ErrorData result, which can be read through the JsonProperty property and through
 * getResult/setResult. Two responses are equal only when they hold the very same ErrorData
 * instance, or when both hold null.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class LogoutSocialNetworkAccountResponse : SerializableSFSType {

		private ErrorData result;

			public LogoutSocialNetworkAccountResponse() { }

			public LogoutSocialNetworkAccountResponse( ErrorData result)
			{
					this.result = result;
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
            return Equals((LogoutSocialNetworkAccountResponse) obj);
        }

        protected bool Equals(LogoutSocialNetworkAccountResponse other)
        {
            // This is a reference comparison. ErrorData objects with equal contents but separate
            // instances do not count as equal.
            return ReferenceEquals(result, other.result);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null result hashes to 0. Two responses without a result therefore share a hash
                // and are also equal.
                return (result != null ? result.GetHashCode() : 0);
            }
        }
	}
}
