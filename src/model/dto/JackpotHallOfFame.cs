/*
 * Represents one hall of fame row: a user id, a first name, a user image string, a level, a wins
 * amount, a max score and a rank. Level and wins amount are longs, while max score and rank are
 * ints. Every field is exposed twice, as a Json.NET-mapped property and as a get/set pair over the
 * same field. JackpotHallOfFameResponse carries a list of these plus one more under the key "me".
 */
using System;
using Sfs2X.Protocol.Serialization;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	public class JackpotHallOfFame : SerializableSFSType {
		public JackpotHallOfFame()
			: base() {
		}

		/// <summary>
		/// Arguments are positional. Level and winsAmount are both longs, and maxScore and rank are
		/// both ints, so swapping a pair still compiles and silently stores values in the wrong
		/// fields.
		/// </summary>
		public JackpotHallOfFame(long userId, String firstName, String userImage, long level, long winsAmount, int maxScore, int rank)
			: base() {
			this.userId = userId;
			this.firstName = firstName;
			this.userImage = userImage;
			this.level = level;
			this.winsAmount = winsAmount;
			this.maxScore = maxScore;
			this.rank = rank;
		}

		private long userId;
		private String firstName;
		private String userImage;
		private long level;
		private long winsAmount;
		private Int32 maxScore;
		private Int32 rank;

		[JsonProperty("userId")]
		public long UserId {
			get {
				return userId;
			}

			set {
				this.userId = value;
			}
		}

		[JsonProperty("firstName")]
		public string FirstName {
			get {
				return firstName;
			}

			set {
				this.firstName = value;
			}
		}

		[JsonProperty("userImage")]
		public string UserImage {
			get {
				return userImage;
			}

			set {
				this.userImage = value;
			}
		}

		[JsonProperty("level")]
		public long Level {
			get {
				return level;
			}

			set {
				this.level = value;
			}
		}

		[JsonProperty("winsAmount")]
		public long WinsAmount {
			get {
				return winsAmount;
			}

			set {
				this.winsAmount = value;
			}
		}

		[JsonProperty("maxScore")]
		public int MaxScore {
			get {
				return maxScore;
			}

			set {
				this.maxScore = value;
			}
		}

		[JsonProperty("rank")]
		public int Rank {
			get {
				return rank;
			}

			set {
				this.rank = value;
			}
		}

		//GETTERS AND SETTERS
		public long getUserId() {
			return userId;
		}

		public void setUserId(long value) {
			this.userId = value;
		}

		public String getFirstName() {
			return firstName;
		}

		public void setFirstName(String value) {
			this.firstName = value;
		}

		public String getUserImage() {
			return userImage;
		}

		public void setUserImage(String value) {
			this.userImage = value;
		}

		public long getLevel() {
			return level;
		}

		public void setLevel(long value) {
			this.level = value;
		}

		public long getWinsAmount() {
			return winsAmount;
		}

		public void setWinsAmount(long value) {
			this.winsAmount = value;
		}

		public int getMaxScore() {
			return maxScore;
		}

		public void setMaxScore(int value) {
			this.maxScore = value;
		}

		public int getRank() {
			return rank;
		}

		public void setRank(int value) {
			this.rank = value;
		}

		public override Boolean Equals(Object obj) {
			if (ReferenceEquals(null, obj))
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			if (obj.GetType() != this.GetType())
				return false;
			return Equals((JackpotHallOfFame)obj);
		}

		protected Boolean Equals(JackpotHallOfFame other) {
			// Every one of the seven fields must match, with names and image compared by content.
			// Two rows for the same user that differ only in rank are not equal.
			return userId == other.userId && firstName == other.firstName && userImage == other.userImage && level == other.level && winsAmount == other.winsAmount && maxScore == other.maxScore && rank == other.rank;
		}

		public override int GetHashCode() {
			unchecked {
				int hashCode = 0;
				hashCode = (hashCode * 397) ^ (userId != 0 ? userId.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (firstName != null ? firstName.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (userImage != null ? userImage.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (level != 0 ? level.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (winsAmount != 0 ? winsAmount.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (maxScore != 0 ? maxScore.GetHashCode() : 0);
				// Example: userId 5 with every other field zero or null gives 5, then six further
				// steps of (hash*397)^0, so 5 multiplied by 397 six times, wrapping silently
				// inside unchecked.
				hashCode = (hashCode * 397) ^ (rank != 0 ? rank.GetHashCode() : 0);
				return hashCode;
			}
		}

	}
}
