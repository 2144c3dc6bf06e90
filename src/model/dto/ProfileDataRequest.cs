/*
 * Wraps a single socialNumberId string, which can be read and written through a JsonProperty
 * property and through getSocialNumberId/setSocialNumberId. Two requests are equal when their
 * runtime types match and their ids match under ordinal string comparison, with null matching
 * null.
 */
using System;
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class ProfileDataRequest : SerializableSFSType {

		private string socialNumberId;

    public ProfileDataRequest() { }

    public ProfileDataRequest(string socialNumberId)
    {
        this.socialNumberId = socialNumberId;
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
			public string getSocialNumberId()
		{
			return this.socialNumberId;
		}

					public  void	setSocialNumberId(string value)
		{
			this.socialNumberId = value;
		}
		
		
		/// <summary>
		/// Because of the exact GetType check, an instance of a derived type never equals a
		/// ProfileDataRequest, even with the same id.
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
            return Equals((ProfileDataRequest) obj);
        }

        protected bool Equals(ProfileDataRequest other)
        {
            return string.Equals(socialNumberId, other.socialNumberId);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The hash is the string's own hash, or 0 for a null id, so it agrees with the
                // equality above.
                return (socialNumberId != null ? socialNumberId.GetHashCode() : 0);
            }
        }
	}
}
