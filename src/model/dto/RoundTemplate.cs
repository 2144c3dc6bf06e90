/*
 * Describes one round entry as a flat data object: id, title, description, cost, prize, round
 * number, user size and an availability flag. It has Json.NET-named properties and mirror get/set
 * methods over the same fields. Every field is a value or a string, so equality here compares
 * content throughout, unlike types that hold other objects. TournamentFinishGamePush holds one of
 * these and compares it by reference, not through this Equals.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	public class RoundTemplate:SerializableSFSType {

		private long id;
		private string title;
		private string description;
		private double cost;
		private double prize;
		private int roundNumber;
		private int userSize;
		private bool available;

        public RoundTemplate() { }

		public RoundTemplate(long id, string title, string description, double cost, double prize, int roundNumber, int userSize, bool available) { 
			this.id = id;
			this.title = title;
			this.description = description;
			this.cost = cost;
			this.prize = prize;
			this.roundNumber = roundNumber;
			this.userSize = userSize;
			this.available = available;
		}

		[JsonProperty("id")]
		public 	long Id  {
			get { return  this.id; }
			set { this.id=value; }
		}

		[JsonProperty("title")]
		public 	string Title  {
			get { return  this.title; }
			set { this.title=value; }
		}

		[JsonProperty("description")]
		public 	string Description  {
			get { return  this.description; }
			set { this.description=value; }
		}

		[JsonProperty("cost")]
		public 	double Cost  {
			get { return  this.cost; }
			set { this.cost=value; }
		}

		[JsonProperty("prize")]
		public 	double Prize  {
			get { return  this.prize; }
			set { this.prize=value; }
		}

		[JsonProperty("roundNumber")]
		public 	int RoundNumber  {
			get { return  this.roundNumber; }
			set { this.roundNumber=value; }
		}

		[JsonProperty("userSize")]
		public 	int UserSize  {
			get { return  this.userSize; }
			set { this.userSize=value; }
		}

		[JsonProperty("available")]
		public 	bool Available  {
			get { return  this.available; }
			set { this.available=value; }
		}

		public long getId() {
			return this.id;
		}

		public void setId(long value) {
			this.id = value;
		}

		public string getTitle() {
			return this.title;
		}

		public void setTitle(string value) {
			this.title = value;
		}

		public string getDescription() {
			return this.description;
		}

		public void setDescription(string value) {
			this.description = value;
		}

		public double getCost() {
			return this.cost;
		}

		public void setCost(double value) {
			this.cost = value;
		}

		public double getPrize() {
			return this.prize;
		}

		public void setPrize(double value) {
			this.prize = value;
		}

		public int getRoundNumber() {
			return this.roundNumber;
		}

		public void setRoundNumber(int value) {
			this.roundNumber = value;
		}

		public int getUserSize() {
			return this.userSize;
		}

		public void setUserSize(int value) {
			this.userSize = value;
		}

		public bool isAvailable() {
			return this.available;
		}

		public void setAvailable(bool value) {
			this.available = value;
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
			return this.Equals((RoundTemplate) obj);
		}

		/// <summary>
		/// Strings are compared with ==, which in C# compares contents and treats two nulls as
		/// equal. Doubles use ==, so 0.0 equals -0.0.
		/// </summary>
		protected bool Equals(RoundTemplate other)
		{
			return this.id == other.id
			 && this.title == other.title
			 && this.description == other.description
			 && this.cost == other.cost
			 && this.prize == other.prize
			 && this.roundNumber == other.roundNumber
			 && this.userSize == other.userSize
			 && this.available == other.available;
		}
		/// <summary>
		/// Each field passes through result = result * 397 ^ hash. A false flag adds 0 and a true
		/// one adds true.GetHashCode(), which is 1. String hashes can differ between process runs
		/// on .NET Core, so these values are meaningful only within one process and should not be
		/// stored.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int result = 0;
				result = result * 397 ^ (this.id != 0 ? this.id.GetHashCode() : 0);
				result = result * 397 ^ (this.title != null ? this.title.GetHashCode() : 0);
				result = result * 397 ^ (this.description != null ? this.description.GetHashCode() : 0);
				result = result * 397 ^ (this.cost != 0 ? this.cost.GetHashCode() : 0);
				result = result * 397 ^ (this.prize != 0 ? this.prize.GetHashCode() : 0);
				result = result * 397 ^ (this.roundNumber != 0 ? this.roundNumber.GetHashCode() : 0);
				result = result * 397 ^ (this.userSize != 0 ? this.userSize.GetHashCode() : 0);
				result = result * 397 ^ (this.available ? this.available.GetHashCode() : 0);
				return result;
			}
		}
	}
}
