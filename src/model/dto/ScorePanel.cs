/*
 * Holds a score, a farkle flag and an int label as a flat, value-only data object. It has
 * Json.NET-named properties and mirror get/set methods over the same three fields, and equality
 * and hashing compare all three by value.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	public class ScorePanel:SerializableSFSType {

		private int score;
		private bool farkle;
		private int label;

        public ScorePanel() { }

		public ScorePanel(int score, bool farkle, int label) { 
			this.score = score;
			this.farkle = farkle;
			this.label = label;
		}

		[JsonProperty("score")]
		public 	int Score  {
			get { return  this.score; }
			set { this.score=value; }
		}

		[JsonProperty("farkle")]
		public 	bool Farkle  {
			get { return  this.farkle; }
			set { this.farkle=value; }
		}

		[JsonProperty("label")]
		public 	int Label  {
			get { return  this.label; }
			set { this.label=value; }
		}

		public int getScore() {
			return this.score;
		}

		public void setScore(int value) {
			this.score = value;
		}

		public bool isFarkle() {
			return this.farkle;
		}

		public void setFarkle(bool value) {
			this.farkle = value;
		}

		public int getLabel() {
			return this.label;
		}

		public void setLabel(int value) {
			this.label = value;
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
			return this.Equals((ScorePanel) obj);
		}

		protected bool Equals(ScorePanel other)
		{
			return this.score == other.score
			 && this.farkle == other.farkle
			 && this.label == other.label;
		}
		/// <summary>
		/// Worked example with score 150, farkle true and label 2: 0*397^150 = 150. Then 150*397 =
		/// 59550, and 59550^1 = 59551. Then 59551*397 = 23641747, and 23641747^2 = 23641745.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int result = 0;
				result = result * 397 ^ (this.score != 0 ? this.score.GetHashCode() : 0);
				result = result * 397 ^ (this.farkle ? this.farkle.GetHashCode() : 0);
				result = result * 397 ^ (this.label != 0 ? this.label.GetHashCode() : 0);
				return result;
			}
		}
	}
}
