/*
 * Vote count for one user, with that user's id, first and last name and image URL. Fields are
 * reached through JSON-mapped properties and get/set pairs over the same storage. Equality
 * compares all five fields by value, and the hash folds them in declaration order.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

using System;

namespace com.telrania.dice.legends.model.dto {
    /// <summary>
    /// A class for UserRating.
    /// push in profile
    /// </summary>
    public class UserRating : SerializableSFSType {

        /// <summary>
        /// user id for which rating is
        /// </summary>
        private long userId;
        /// <summary>
        /// first name
        /// </summary>
        private string firstName;
        /// <summary>
        /// last name
        /// </summary>
        private string lastName;
        /// <summary>
        /// url to user avatar
        /// </summary>
        private string userImage;
        /// <summary>
        /// count of votes
        /// </summary>
        private long count;

        /// <summary>
        /// Leaves userId and count at 0 and the strings null. Json.NET can create such an instance
        /// through this public constructor and fill it through the setters.
        /// </summary>
        public UserRating() {

        }

        public UserRating(long userId, string firstName, string lastName, string userImage, long count) {
            this.userId = userId;
            this.firstName = firstName;
            this.lastName = lastName;
            this.userImage = userImage;
            this.count = count;
        }


        [JsonProperty("userId")]
        public long UserId {
            get {
                return userId;
            }
            set {
                userId = value;
            }
        }

        [JsonProperty("firstName")]
        public string FirstName {
            get {
                return firstName;
            }
            set {
                firstName = value;
            }
        }

        [JsonProperty("lastName")]
        public string LastName {
            get {
                return lastName;
            }
            set {
                lastName = value;
            }
        }

        [JsonProperty("userImage")]
        public string UserImage {
            get {
                return userImage;
            }
            set {
                userImage = value;
            }
        }

        [JsonProperty("count")]
        public long Count {
            get {
                return count;
            }
            set {
                count = value;
            }
        }

        public long getUserId() {
            return userId;
        }

        public void setUserId(long value) {
            userId = value;
        }

        public string getFirstName() {
            return firstName;
        }

        public void setFirstName(string value) {
            firstName = value;
        }

        public string getLastName() {
            return lastName;
        }

        public void setLastName(string value) {
            lastName = value;
        }

        public string getUserImage() {
            return userImage;
        }

        public void setUserImage(string value) {
            userImage = value;
        }

        public long getCount() {
            return count;
        }

        public void setCount(long value) {
            count = value;
        }


        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((UserRating) obj);
        }

        protected bool Equals(UserRating other) {
            // userId and count compare by value, and the strings by the null-safe ordinal
            // string.Equals. A rating with a null last name therefore differs from one with an
            // empty last name.
            return userId == other.userId && string.Equals(firstName, other.firstName) && string.Equals(lastName, other.lastName) && string.Equals(userImage, other.userImage) && count == other.count;
        }

        public override int GetHashCode() {
            var hashCode = 0;
            // long.GetHashCode XORs the high 32 bits into the low ones. Because of this, userId 1
            // and userId 4294967296 (1 shifted left by 32) both hash to 1 at this step.
            hashCode = (hashCode*397) ^ (userId != 0L ? userId.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ (firstName != null ? firstName.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ (lastName != null ? lastName.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ (userImage != null ? userImage.GetHashCode() : 0);
            // Count is folded in last, after four multiplications by 397. Swapping the userId and
            // count values therefore changes the hash.
            hashCode = (hashCode*397) ^ (count != 0L ? count.GetHashCode() : 0);
            return hashCode;
        }

    }
}
