/*
 * Social-network profile data for a user: the network type, the user's id there, first and last
 * name and an avatar URL. The type is stored as a raw int. The SocialNetworkType property casts it
 * to and from the enum, while the int constructor and getSocialNetworkType/setSocialNetworkType
 * use the number directly. Equality compares all five fields by value.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

using System;
using Enum = System.Enum;

namespace com.telrania.dice.legends.model.dto {
    /// <summary>
    /// A class for UserProfile.
    /// push in profile
    /// </summary>
    public class UserProfile : SerializableSFSType {

        /// <summary>
        /// type of social network from enum play.common.enums.SocialNetworkType
        /// </summary>
        private int socialNetworkType;
        /// <summary>
        /// user id in social network
        /// </summary>
        private string socialNumberId;
        /// <summary>
        /// first name of user
        /// </summary>
        private string firstName;
        /// <summary>
        /// last name 
        /// </summary>
        private string lastName;
        /// <summary>
        /// url to user avatar
        /// </summary>
        private string avatar;

        public UserProfile() {

        }

        /// <summary>
        /// Both constructors end with the same stored int; this one casts the enum to its
        /// underlying number.
        /// </summary>
        public UserProfile(SocialNetworkType socialNetworkType, string socialNumberId, string firstName, string lastName, string avatar) {
            this.socialNetworkType = (int) socialNetworkType;
            this.socialNumberId = socialNumberId;
            this.firstName = firstName;
            this.lastName = lastName;
            this.avatar = avatar;
        }

        /// <summary>
        /// Any int is accepted, including one the enum does not name. C# enum casts do not
        /// validate, so the SocialNetworkType getter returns such a value as an unnamed enum value.
        /// </summary>
        public UserProfile(int socialNetworkType, string socialNumberId, string firstName, string lastName, string avatar) {
            this.socialNetworkType = socialNetworkType;
            this.socialNumberId = socialNumberId;
            this.firstName = firstName;
            this.lastName = lastName;
            this.avatar = avatar;
        }

        [JsonProperty("socialNetworkType")]
        public SocialNetworkType SocialNetworkType {
            get {
                return (SocialNetworkType) socialNetworkType;
            }
            set {
                socialNetworkType = (int) value;
            }
        }

        [JsonProperty("socialNumberId")]
        public string SocialNumberId {
            get {
                return socialNumberId;
            }
            set {
                socialNumberId = value;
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

        [JsonProperty("avatar")]
        public string Avatar {
            get {
                return avatar;
            }
            set {
                avatar = value;
            }
        }

        /// <summary>
        /// Returns the raw number, which may hold a value that the SocialNetworkType enum does not
        /// name.
        /// </summary>
        public int getSocialNetworkType() {
            return socialNetworkType;
        }

        public void setSocialNetworkType(int value) {
            socialNetworkType = value;
        }

        public string getSocialNumberId() {
            return socialNumberId;
        }

        public void setSocialNumberId(string value) {
            socialNumberId = value;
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

        public string getAvatar() {
            return avatar;
        }

        public void setAvatar(string value) {
            avatar = value;
        }


        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((UserProfile) obj);
        }

        protected bool Equals(UserProfile other) {
            // The static string.Equals is null-safe and ordinal. Two null names are equal, but
            // null and an empty string are not, and differences in case count.
            return socialNetworkType == other.socialNetworkType && string.Equals(socialNumberId, other.socialNumberId) && string.Equals(firstName, other.firstName) && string.Equals(lastName, other.lastName) && string.Equals(avatar, other.avatar);
        }

        public override int GetHashCode() {
            var hashCode = 0;
            // Null strings add 0 and other strings add their content hash, so null and an empty
            // string also hash differently. Each further field multiplies the running value by
            // 397. C# arithmetic is unchecked by default, so the product wraps past the int range
            // without throwing.
            hashCode = (hashCode*397) ^ (socialNetworkType != 0 ? socialNetworkType.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ (socialNumberId != null ? socialNumberId.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ (firstName != null ? firstName.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ (lastName != null ? lastName.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ (avatar != null ? avatar.GetHashCode() : 0);
            return hashCode;
        }

    }
}
