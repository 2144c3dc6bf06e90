/*
 * Describes one winner of an item: a user id, a first name, a user image string and a grant date
 * kept as a long, whose unit this code does not fix. Each field is reachable through a
 * Json.NET-mapped property and through a get/set pair. Both routes use the same private field, so
 * they always agree. Equals and GetHashCode cover the same four fields in declaration order.
 */
using System;
using Sfs2X.Protocol.Serialization;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	public class ItemLastWinner : SerializableSFSType {
		public ItemLastWinner()
			: base() {
		}

		public ItemLastWinner(long userId, String firstName, String userImage, long grantDate)
			: base() {
			this.userId = userId;
			this.firstName = firstName;
			this.userImage = userImage;
			this.grantDate = grantDate;
		}

		private long userId;
		private String firstName;
		private String userImage;
		private long grantDate;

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

		[JsonProperty("grantDate")]
		public long GrantDate {
			get {
				return grantDate;
			}

			set {
				this.grantDate = value;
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

		public long getGrantDate() {
			return grantDate;
		}

		public void setGrantDate(long value) {
			this.grantDate = value;
		}

		public override Boolean Equals(Object obj) {
			if (ReferenceEquals(null, obj))
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			if (obj.GetType() != this.GetType())
				return false;
			return Equals((ItemLastWinner)obj);
		}

		protected Boolean Equals(ItemLastWinner other) {
			// String == compares by content, so equal but separately built strings match, and a
			// null name or image matches only another null.
			return userId == other.userId && firstName == other.firstName && userImage == other.userImage && grantDate == other.grantDate;
		}

		public override int GetHashCode() {
			unchecked {
				int hashCode = 0;
				// long.GetHashCode folds the high and low 32 bits together, so an id below 2^31
				// contributes itself. A zero or null field adds 0 before the next multiply by 397.
				hashCode = (hashCode * 397) ^ (userId != 0 ? userId.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (firstName != null ? firstName.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (userImage != null ? userImage.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (grantDate != 0 ? grantDate.GetHashCode() : 0);
				return hashCode;
			}
		}

	}
}
