/*
 * Pairs two integers, megaBonusType and megaBonusResult. They are exposed as JsonProperty
 * properties and as get/set methods on the same fields. Nothing here limits their ranges. Two
 * instances are equal when both numbers match and the runtime types are the same.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class MegaBonus : SerializableSFSType {

		private int megaBonusType;		
		private int megaBonusResult;

    public MegaBonus() { }

    public MegaBonus(int megaBonusType, int megaBonusResult)
    {
        this.megaBonusType = megaBonusType;
        this.megaBonusResult = megaBonusResult;
    }

    [JsonProperty("megaBonusType")]
        public int MegaBonusType {
			get { 
				return megaBonusType; 
			} 
			set {
				megaBonusType = value;
			}
		}

		[JsonProperty("megaBonusResult")]
		public int MegaBonusResult {
			get { 
				return megaBonusResult; 
			} 
			set {
				megaBonusResult = value;
			}
		}


			public int getMegaBonusType()
		{
			return this.megaBonusType;
		}

					public  void	setMegaBonusType(int value)
		{
			this.megaBonusType = value;
		}
			public int getMegaBonusResult()
		{
			return this.megaBonusResult;
		}

					public  void	setMegaBonusResult(int value)
		{
			this.megaBonusResult = value;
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
            return Equals((MegaBonus) obj);
        }

        protected bool Equals(MegaBonus other)
        {
            // Both integers must match exactly. The same two numbers in swapped fields do not
            // match.
            return megaBonusType == other.megaBonusType && megaBonusResult == other.megaBonusResult;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Type 2 with result 7 gives 2*397 = 794, and 794 XOR 7 = 797. Only the type is
                // multiplied, so type 7 with result 2 hashes differently: 2779 XOR 2 = 2777. The
                // unchecked block makes large types wrap.
                return (megaBonusType*397)^megaBonusResult;
            }
        }
	}
}
