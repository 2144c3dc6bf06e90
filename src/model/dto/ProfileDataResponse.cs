/*
 * Holds a profile snapshot as a plain data object: a profile, statistics, a balance, an item list,
 * session and user ids, and three level and experience values. It offers two parallel sets of
 * accessors. The public properties carry Json.NET JsonProperty names, and the get/set methods read
 * and write the same private fields, so a change made through one set shows through the other. The
 * item list is stored as an untyped ArrayList. The typed Items property converts it on the way in
 * and out, while getItems and setItems hand over the stored list itself. Equality and hashing
 * cover all nine fields.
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
	public class ProfileDataResponse:SerializableSFSType {

		private UserProfile userProfile;
		private UserStatistic userStatistic;
		private UserBalance userBalance;
		/// <summary>
		/// Kept untyped so it can be passed to setItems as it is. Its elements must be UserItem,
		/// because the Items getter casts each one.
		/// </summary>
		private System.Collections.ArrayList items;
		private long sessionId;
		private long userId;
		private long previousExperience;
		private int nextLevel;
		private long nextExperience;

        public ProfileDataResponse() { }

		public ProfileDataResponse(UserProfile userProfile, UserStatistic userStatistic, UserBalance userBalance, System.Collections.ArrayList items, long sessionId, long userId, long previousExperience, int nextLevel, long nextExperience) { 
			this.userProfile = userProfile;
			this.userStatistic = userStatistic;
			this.userBalance = userBalance;
			this.items = items;
			this.sessionId = sessionId;
			this.userId = userId;
			this.previousExperience = previousExperience;
			this.nextLevel = nextLevel;
			this.nextExperience = nextExperience;
		}

		/// <summary>
		/// The attribute fixes the JSON member name apart from the C# property name, so renaming
		/// the property does not change the serialized name; the same holds for every property
		/// below.
		/// </summary>
		[JsonProperty("userProfile")]
		public 	UserProfile UserProfile  {
			get { return  this.userProfile; }
			set { this.userProfile=value; }
		}

		[JsonProperty("userStatistic")]
		public 	UserStatistic UserStatistic  {
			get { return  this.userStatistic; }
			set { this.userStatistic=value; }
		}

		[JsonProperty("userBalance")]
		public 	UserBalance UserBalance  {
			get { return  this.userBalance; }
			set { this.userBalance=value; }
		}

		[JsonProperty("items")]
		public IEnumerable<UserItem> Items  {
			// Builds a new List on every read, so a caller that edits the result does not touch
			// the stored ArrayList. Cast throws InvalidCastException at the first element that is
			// not a UserItem, and a null list stays null rather than becoming empty.
			get { return this.items == null ? null : this.items.Cast<UserItem>().ToList(); }
			// Copies the incoming sequence into a fresh ArrayList, so later changes to the
			// caller's collection are not seen here; null clears the field.
			set { this.items= value == null ? null : new System.Collections.ArrayList(value.ToList()); }
		}

		[JsonProperty("sessionId")]
		public 	long SessionId  {
			get { return  this.sessionId; }
			set { this.sessionId=value; }
		}

		[JsonProperty("userId")]
		public 	long UserId  {
			get { return  this.userId; }
			set { this.userId=value; }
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

		public UserProfile getUserProfile() {
			return this.userProfile;
		}

		public void setUserProfile(UserProfile value) {
			this.userProfile = value;
		}

		public UserStatistic getUserStatistic() {
			return this.userStatistic;
		}

		public void setUserStatistic(UserStatistic value) {
			this.userStatistic = value;
		}

		public UserBalance getUserBalance() {
			return this.userBalance;
		}

		public void setUserBalance(UserBalance value) {
			this.userBalance = value;
		}

		/// <summary>
		/// Returns the stored ArrayList itself, unlike Items, so adding or removing through it
		/// changes this object's contents. It does not change equality or the hash, because those
		/// depend only on which list object is held.
		/// </summary>
		public System.Collections.ArrayList getItems() {
			return this.items;
		}

		public void setItems(System.Collections.ArrayList value) {
			this.items = value;
		}

		public long getSessionId() {
			return this.sessionId;
		}

		public void setSessionId(long value) {
			this.sessionId = value;
		}

		public long getUserId() {
			return this.userId;
		}

		public void setUserId(long value) {
			this.userId = value;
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
		/// Requires the exact same runtime type, so a subclass instance never equals an instance of
		/// this class, even with identical fields.
		/// </summary>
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
			return this.Equals((ProfileDataResponse) obj);
		}

		/// <summary>
		/// Called only after the null and type checks, so other is assumed non-null. The four
		/// object fields are compared by reference, not by content, so two responses built from
		/// separate but identical profile objects are unequal. The numeric fields are compared by
		/// value.
		/// </summary>
		protected bool Equals(ProfileDataResponse other)
		{
			return object.ReferenceEquals(this.userProfile, other.userProfile)
			 && object.ReferenceEquals(this.userStatistic, other.userStatistic)
			 && object.ReferenceEquals(this.userBalance, other.userBalance)
			 && object.ReferenceEquals(this.items, other.items)
			 && this.sessionId == other.sessionId
			 && this.userId == other.userId
			 && this.previousExperience == other.previousExperience
			 && this.nextLevel == other.nextLevel
			 && this.nextExperience == other.nextExperience;
		}
		/// <summary>
		/// Folds each field in declaration order as result = (result * 397) ^ fieldHash, since *
		/// binds tighter than ^; unchecked lets the multiplication wrap instead of throwing. Null
		/// references and zero numbers add 0. Example with only sessionId = 5 and userId = 7 set:
		/// result is 0 after the first four steps, then 0*397^5 = 5, then 5*397 = 1985 and 1985^7 =
		/// 1990. Because the fields are mutable, changing one after the object is used as a
		/// dictionary or set key makes it unfindable.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int result = 0;
				result = result * 397 ^ (this.userProfile != null ? this.userProfile.GetHashCode() : 0);
				result = result * 397 ^ (this.userStatistic != null ? this.userStatistic.GetHashCode() : 0);
				result = result * 397 ^ (this.userBalance != null ? this.userBalance.GetHashCode() : 0);
				result = result * 397 ^ (this.items != null ? this.items.GetHashCode() : 0);
				result = result * 397 ^ (this.sessionId != 0 ? this.sessionId.GetHashCode() : 0);
				result = result * 397 ^ (this.userId != 0 ? this.userId.GetHashCode() : 0);
				result = result * 397 ^ (this.previousExperience != 0 ? this.previousExperience.GetHashCode() : 0);
				result = result * 397 ^ (this.nextLevel != 0 ? this.nextLevel.GetHashCode() : 0);
				result = result * 397 ^ (this.nextExperience != 0 ? this.nextExperience.GetHashCode() : 0);
				return result;
			}
		}
	}
}
