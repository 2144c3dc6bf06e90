/*
 * Carries the finished jackpot's GameTemplate in serializable form. Two pushes are equal when
 * their templates are, and GameTemplate compares only ids, so pushes naming the same game match
 * even if its prize differs.
 */
using Sfs2X.Protocol.Serialization;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	/// <summary>
	/// Push sent when a jackpot game the player took part in ends, naming its game template.
	/// </summary>
	public class FinishJackpotPush : SerializableSFSType {

		private GameTemplate gameTemplate;

		public FinishJackpotPush() { }

		public FinishJackpotPush(GameTemplate gameTemplate) {
			this.gameTemplate = gameTemplate;
		}

		[JsonProperty("gameTemplate")]
		public GameTemplate GameTemplate {
			get { return this.gameTemplate; }
			set { this.gameTemplate = value; }
		}

		public override bool Equals(object obj) {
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
			// The static object.Equals counts two null templates as equal and one null as unequal.
			return Equals(this.gameTemplate, ((FinishJackpotPush) obj).gameTemplate);
		}

		public override int GetHashCode() {
			// A null template hashes to 0, in step with Equals.
			return this.gameTemplate != null ? this.gameTemplate.GetHashCode() : 0;
		}
	}
}
