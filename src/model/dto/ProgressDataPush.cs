/*
 * Carries a balance update, level and experience values and a list of game templates as a data
 * object. It has Json.NET-named properties and mirror get/set methods over the same private
 * fields. The transaction type is kept as a raw int. One constructor and the TransactionType
 * property convert it to and from BalanceTransactionType, while the other constructor and
 * getTransactionType/setTransactionType work with the int directly. The template list is stored as
 * an ArrayList: the typed property copies and casts it, and the get/set methods share the stored
 * list. Equality and hashing cover all seven fields.
 */
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using System.Linq;
using Sfs2X.Util;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	public class ProgressDataPush:SerializableSFSType {

		private UserBalance userBalance;
		/// <summary>
		/// Stored as an int so that both constructors and the int accessors can set it without
		/// going through the enum. Any int is accepted: casting a value that has no matching
		/// BalanceTransactionType member gives an unnamed enum value, not an error.
		/// </summary>
		private int transactionType;
		private double amount;
		private long previousExperience;
		private int nextLevel;
		private long nextExperience;
		private System.Collections.ArrayList unlockGameTemplate;

        public ProgressDataPush() { }

		/// <summary>
		/// Enum overload: it casts to int when the object is built, so it stores exactly what the
		/// int overload would store for (int)transactionType.
		/// </summary>
		public ProgressDataPush(UserBalance userBalance, BalanceTransactionType transactionType, double amount, long previousExperience, int nextLevel, long nextExperience, System.Collections.ArrayList unlockGameTemplate) { 
			this.userBalance = userBalance;
			this.transactionType = (int) transactionType;
			this.amount = amount;
			this.previousExperience = previousExperience;
			this.nextLevel = nextLevel;
			this.nextExperience = nextExperience;
			this.unlockGameTemplate = unlockGameTemplate;
		}

		public ProgressDataPush(UserBalance userBalance, int transactionType, double amount, long previousExperience, int nextLevel, long nextExperience, System.Collections.ArrayList unlockGameTemplate) { 
			this.userBalance = userBalance;
			this.transactionType = transactionType;
			this.amount = amount;
			this.previousExperience = previousExperience;
			this.nextLevel = nextLevel;
			this.nextExperience = nextExperience;
			this.unlockGameTemplate = unlockGameTemplate;
		}

		[JsonProperty("userBalance")]
		public 	UserBalance UserBalance  {
			get { return  this.userBalance; }
			set { this.userBalance=value; }
		}

		[JsonProperty("transactionType")]
		public 	BalanceTransactionType TransactionType  {
			// Casts on every read; the JSON member is typed as the enum, so how it is written
			// depends on the serializer's enum settings.
			get { return  (BalanceTransactionType) this.transactionType; }
			set { this.transactionType=(int) value; }
		}

		[JsonProperty("amount")]
		public 	double Amount  {
			get { return  this.amount; }
			set { this.amount=value; }
		}

		[JsonProperty("previousExperience")]
		public 	long PreviousExperience  {
			get { return  this.previousExperience; }
			set { this.previousExperience=value; }
		}

		[JsonProperty("nextLevel")]
		public 	int NextLevel  {
			get { return  this.nextLevel; }
			set { this.nextLevel=value; }
		}

		[JsonProperty("nextExperience")]
		public 	long NextExperience  {
			get { return  this.nextExperience; }
			set { this.nextExperience=value; }
		}

		[JsonProperty("unlockGameTemplate")]
		public IEnumerable<GameTemplate> UnlockGameTemplate  {
			// Returns a new List on each read. Cast throws InvalidCastException at the first
			// element that is not a GameTemplate, and null stays null.
			get { return this.unlockGameTemplate == null ? null : this.unlockGameTemplate.Cast<GameTemplate>().ToList(); }
			// Copies the sequence into a new ArrayList, so the caller's collection is not shared;
			// null clears the field.
			set { this.unlockGameTemplate= value == null ? null : new System.Collections.ArrayList(value.ToList()); }
		}

		public UserBalance getUserBalance() {
			return this.userBalance;
		}

		public void setUserBalance(UserBalance value) {
			this.userBalance = value;
		}

		public int getTransactionType() {
			return this.transactionType;
		}

		public void setTransactionType(int value) {
			this.transactionType = value;
		}

		public double getAmount() {
			return this.amount;
		}

		public void setAmount(double value) {
			this.amount = value;
		}

		public long getPreviousExperience() {
			return this.previousExperience;
		}

		public void setPreviousExperience(long value) {
			this.previousExperience = value;
		}

		public int getNextLevel() {
			return this.nextLevel;
		}

		public void setNextLevel(int value) {
			this.nextLevel = value;
		}

		public long getNextExperience() {
			return this.nextExperience;
		}

		public void setNextExperience(long value) {
			this.nextExperience = value;
		}

		/// <summary>
		/// Returns the stored list itself, so edits through it change this object's contents but
		/// not its equality or hash, which depend only on which list is held.
		/// </summary>
		public System.Collections.ArrayList getUnlockGameTemplate() {
			return this.unlockGameTemplate;
		}

		public void setUnlockGameTemplate(System.Collections.ArrayList value) {
			this.unlockGameTemplate = value;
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
			return this.Equals((ProgressDataPush) obj);
		}

		/// <summary>
		/// The balance and the template list are compared by reference and the rest by value.
		/// Amount uses ==, so 0.0 and -0.0 count as equal.
		/// </summary>
		protected bool Equals(ProgressDataPush other)
		{
			return object.ReferenceEquals(this.userBalance, other.userBalance)
			 && this.transactionType == other.transactionType
			 && this.amount == other.amount
			 && this.previousExperience == other.previousExperience
			 && this.nextLevel == other.nextLevel
			 && this.nextExperience == other.nextExperience
			 && object.ReferenceEquals(this.unlockGameTemplate, other.unlockGameTemplate);
		}
		/// <summary>
		/// Uses the same multiply-by-397-then-XOR fold as the other types here. The amount != 0
		/// guard sends both 0.0 and -0.0 to 0, which keeps the hash in step with the == comparison
		/// in Equals. Example with only transactionType = 2 set: 0*397^2 = 2, and each later step
		/// just multiplies by 397 with 0 XORed.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int result = 0;
				result = result * 397 ^ (this.userBalance != null ? this.userBalance.GetHashCode() : 0);
				result = result * 397 ^ (this.transactionType != 0 ? this.transactionType.GetHashCode() : 0);
				result = result * 397 ^ (this.amount != 0 ? this.amount.GetHashCode() : 0);
				result = result * 397 ^ (this.previousExperience != 0 ? this.previousExperience.GetHashCode() : 0);
				result = result * 397 ^ (this.nextLevel != 0 ? this.nextLevel.GetHashCode() : 0);
				result = result * 397 ^ (this.nextExperience != 0 ? this.nextExperience.GetHashCode() : 0);
				result = result * 397 ^ (this.unlockGameTemplate != null ? this.unlockGameTemplate.GetHashCode() : 0);
				return result;
			}
		}
	}
}
