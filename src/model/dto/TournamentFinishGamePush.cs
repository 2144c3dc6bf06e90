/*
 * Carries a place, a prize amount, a RoundTemplate and a GameTemplate as a data object. It has
 * Json.NET-named properties and mirror get/set methods over the same fields. The two template
 * objects are held as references and compared as references, not by content.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	public class TournamentFinishGamePush:SerializableSFSType {

		private int place;
		private double prize;
		/// <summary>
		/// Named gameTemplateRound but typed RoundTemplate; its JSON name follows the field name,
		/// not the type.
		/// </summary>
		private RoundTemplate gameTemplateRound;
		private GameTemplate gameTemplate;

        public TournamentFinishGamePush() { }

		public TournamentFinishGamePush(int place, double prize, RoundTemplate gameTemplateRound, GameTemplate gameTemplate) { 
			this.place = place;
			this.prize = prize;
			this.gameTemplateRound = gameTemplateRound;
			this.gameTemplate = gameTemplate;
		}

		[JsonProperty("place")]
		public 	int Place  {
			get { return  this.place; }
			set { this.place=value; }
		}

		[JsonProperty("prize")]
		public 	double Prize  {
			get { return  this.prize; }
			set { this.prize=value; }
		}

		[JsonProperty("gameTemplateRound")]
		public 	RoundTemplate GameTemplateRound  {
			get { return  this.gameTemplateRound; }
			set { this.gameTemplateRound=value; }
		}

		[JsonProperty("gameTemplate")]
		public 	GameTemplate GameTemplate  {
			get { return  this.gameTemplate; }
			set { this.gameTemplate=value; }
		}

		public int getPlace() {
			return this.place;
		}

		public void setPlace(int value) {
			this.place = value;
		}

		public double getPrize() {
			return this.prize;
		}

		public void setPrize(double value) {
			this.prize = value;
		}

		public RoundTemplate getGameTemplateRound() {
			return this.gameTemplateRound;
		}

		public void setGameTemplateRound(RoundTemplate value) {
			this.gameTemplateRound = value;
		}

		public GameTemplate getGameTemplate() {
			return this.gameTemplate;
		}

		public void setGameTemplate(GameTemplate value) {
			this.gameTemplate = value;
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
			if (obj.GetType()!=this.GetType())
			{
				return false;
			}
			return this.Equals((TournamentFinishGamePush) obj);
		}

		/// <summary>
		/// Place and prize are compared by value. The round and the template are compared by
		/// reference, so RoundTemplate's content equality is not used here, and two pushes with
		/// equal but distinct RoundTemplate instances are unequal.
		/// </summary>
		protected bool Equals(TournamentFinishGamePush other)
		{
			return this.place == other.place
			 && this.prize == other.prize
			 && object.ReferenceEquals(this.gameTemplateRound, other.gameTemplateRound)
			 && object.ReferenceEquals(this.gameTemplate, other.gameTemplate);
		}
		/// <summary>
		/// This folds in gameTemplateRound.GetHashCode(), which for RoundTemplate depends on
		/// content. Objects that are equal here share the same references, so they still get equal
		/// hashes.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int result = 0;
				result = result * 397 ^ (this.place != 0 ? this.place.GetHashCode() : 0);
				result = result * 397 ^ (this.prize != 0 ? this.prize.GetHashCode() : 0);
				result = result * 397 ^ (this.gameTemplateRound != null ? this.gameTemplateRound.GetHashCode() : 0);
				result = result * 397 ^ (this.gameTemplate != null ? this.gameTemplate.GetHashCode() : 0);
				return result;
			}
		}
	}
}
