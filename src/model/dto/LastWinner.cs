/*
 * Describes a past winner: a user id, a first and last name, a user image string, a date held as a
 * long, an int score and a winning sum as a double. Each field has a Json.NET-mapped property and
 * a get/set pair over the same private field. The full constructor assigns all seven in
 * declaration order. JackpotLastWinnerResponse carries one of these under "winner".
 */
using System;
using Sfs2X.Protocol.Serialization;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	public class LastWinner : SerializableSFSType {
		public LastWinner()
			: base() {
		}

		/// <summary>
		/// Arguments are positional. The three strings firstName, lastName and userImage share a
		/// type, as do userId and date, so swapped arguments compile and store values in the wrong
		/// fields.
		/// </summary>
		public LastWinner(long userId, String firstName, String lastName, String userImage, long date, int score, double winningSum)
			: base() {
			this.userId = userId;
			this.firstName = firstName;
			this.lastName = lastName;
			this.userImage = userImage;
			this.date = date;
			this.score = score;
			this.winningSum = winningSum;
		}

		private long userId;
		private String firstName;
		private String lastName;
		private String userImage;
		private long date;
		private Int32 score;
		/// <summary>
		/// Kept as a binary double, so a sum reached by different arithmetic can differ in its last
		/// bits and then fail the == test in Equals.
		/// </summary>
		private double winningSum;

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

		[JsonProperty("lastName")]
		public string LastName {
			get {
				return lastName;
			}

			set {
				this.lastName = value;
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

		[JsonProperty("date")]
		public long Date {
			get {
				return date;
			}

			set {
				this.date = value;
			}
		}

		[JsonProperty("score")]
		public int Score {
			get {
				return score;
			}

			set {
				this.score = value;
			}
		}

		[JsonProperty("winningSum")]
		public double WinningSum {
			get {
				return winningSum;
			}

			set {
				this.winningSum = value;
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

		public String getLastName() {
			return lastName;
		}

		public void setLastName(String value) {
			this.lastName = value;
		}

		public String getUserImage() {
			return userImage;
		}

		public void setUserImage(String value) {
			this.userImage = value;
		}

		public long getDate() {
			return date;
		}

		public void setDate(long value) {
			this.date = value;
		}

		public int getScore() {
			return score;
		}

		public void setScore(int value) {
			this.score = value;
		}

		public double getWinningSum() {
			return winningSum;
		}

		public void setWinningSum(double value) {
			this.winningSum = value;
		}

		public override Boolean Equals(Object obj) {
			if (ReferenceEquals(null, obj))
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			if (obj.GetType() != this.GetType())
				return false;
			return Equals((LastWinner)obj);
		}

		protected Boolean Equals(LastWinner other) {
			// All seven fields must match: names and image by string content, the longs and score
			// by value, and winningSum by double ==.
			return userId == other.userId && firstName == other.firstName && lastName == other.lastName && userImage == other.userImage && date == other.date && score == other.score && winningSum == other.winningSum;
		}

		public override int GetHashCode() {
			unchecked {
				int hashCode = 0;
				hashCode = (hashCode * 397) ^ (userId != 0 ? userId.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (firstName != null ? firstName.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (lastName != null ? lastName.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (userImage != null ? userImage.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (date != 0 ? date.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (score != 0 ? score.GetHashCode() : 0);
				// A winningSum of 0.0 or -0.0 contributes 0, because -0.0 != 0 is false. Any other
				// sum uses double.GetHashCode before the last multiply-and-XOR.
				hashCode = (hashCode * 397) ^ (winningSum != 0 ? winningSum.GetHashCode() : 0);
				return hashCode;
			}
		}

	}
}
