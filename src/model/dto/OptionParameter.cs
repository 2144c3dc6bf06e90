/*
 * Holds one string key and one string value, the item type that LoginCommand keeps in its options
 * list. Both can be reached through JsonProperty properties and through get/set methods. Equality
 * and hashing go by value, so two separate pairs with the same key and value are equal.
 */
using System;
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class OptionParameter : SerializableSFSType {

		private string parameterKey;		
		private string parameterValue;

    /// <summary>
    /// Leaves both strings null until they are set.
    /// </summary>
    public OptionParameter() { }

    public OptionParameter(string parameterKey, string parameterValue)
    {
        this.parameterKey = parameterKey;
        this.parameterValue = parameterValue;
    }

    [JsonProperty("parameterKey")]
        public string ParameterKey {
			get { 
				return parameterKey; 
			} 
			set {
				parameterKey = value;
			}
		}

		[JsonProperty("parameterValue")]
		public string ParameterValue {
			get { 
				return parameterValue; 
			} 
			set {
				parameterValue = value;
			}
		}


			public string getParameterKey()
		{
			return this.parameterKey;
		}

					public  void	setParameterKey(string value)
		{
			this.parameterKey = value;
		}
			public string getParameterValue()
		{
			return this.parameterValue;
		}

					public  void	setParameterValue(string value)
		{
			this.parameterValue = value;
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
            return Equals((OptionParameter) obj);
        }

        protected bool Equals(OptionParameter other)
        {
            // The comparison is ordinal and case-sensitive, so keys that differ only in letter
            // case do not match. Null matches only null.
            return string.Equals(parameterKey, other.parameterKey) && string.Equals(parameterValue, other.parameterValue);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A pair with both strings null hashes to 0. A null key with a value hashes to the
                // value's hash alone.
                int hashCode = (parameterKey != null ? parameterKey.GetHashCode() : 0);
                hashCode = (hashCode * 397)^(parameterValue != null ? parameterValue.GetHashCode() : 0);
                return hashCode;
            }
        }
	}
}
