/*
 * Request carrying the player's current level under the JSON name "currentUserLevel". The property
 * and the get/set pair share one field, and equality and hash depend only on that value.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;


namespace com.telrania.dice.legends.model.dto {
    public class UserGameTemplateIndexRequest : SerializableSFSType {


        private int currentUserLevel;

        public UserGameTemplateIndexRequest() {

        }

        public UserGameTemplateIndexRequest(int currentUserLevel) {
            this.currentUserLevel = currentUserLevel;
        }

        [JsonProperty("currentUserLevel")]
        public int CurrentUserLevel {
            get {
                return currentUserLevel;
            }
            set {
                currentUserLevel = value;
            }
        }

        public int getCurrentUserLevel() {
            return currentUserLevel;
        }

        public void setCurrentUserLevel(int value) {
            currentUserLevel = value;
        }


        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((UserGameTemplateIndexRequest) obj);
        }

        protected bool Equals(UserGameTemplateIndexRequest other) {
            return currentUserLevel == other.currentUserLevel;
        }

        public override int GetHashCode() {
            var hashCode = 0;
            // The hash is the level itself, because int.GetHashCode returns the value and zero
            // yields 0 either way. For example, level 7 gives 0*397 ^ 7 = 7.
            hashCode = (hashCode*397) ^ (currentUserLevel != 0 ? currentUserLevel.GetHashCode() : 0);
            return hashCode;
        }

    }
}
