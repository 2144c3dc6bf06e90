/*
 * Win and loss counts, plus score and leaderboard rating, for a user. All four are ints exposed
 * through JSON-mapped properties and get/set methods over shared fields. Equality and hash both
 * cover the four values in the same order.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;


namespace com.telrania.dice.legends.model.dto {
    /// <summary>
    /// A class for UserStatistic.
    /// push in profile
    /// </summary>
    public class UserStatistic : SerializableSFSType {

        /// <summary>
        /// count of won
        /// </summary>
        private int won;
        /// <summary>
        /// count of lost
        /// </summary>
        private int lost;
        /// <summary>
        /// score of users
        /// </summary>
        private int score;
        /// <summary>
        /// rating of user. this is current top on leader board.
        /// </summary>
        private int rating;

        /// <summary>
        /// All four values start at 0.
        /// </summary>
        public UserStatistic() {
        }

        /// <summary>
        /// Arguments are stored as given, in the order won, lost, score, rating. Negative counts
        /// are accepted.
        /// </summary>
        public UserStatistic(int won, int lost, int score, int rating) {
            this.won = won;
            this.lost = lost;
            this.score = score;
            this.rating = rating;
        }

        [JsonProperty("won")]
        public int Won {
            get {
                return won;
            }
            set {
                won = value;
            }
        }

        [JsonProperty("lost")]
        public int Lost {
            get {
                return lost;
            }
            set {
                lost = value;
            }
        }

        [JsonProperty("score")]
        public int Score {
            get {
                return score;
            }
            set {
                score = value;
            }
        }

        [JsonProperty("rating")]
        public int Rating {
            get {
                return rating;
            }
            set {
                rating = value;
            }
        }

        public int getWon() {
            return won;
        }

        public void setWon(int value) {
            won = value;
        }

        public int getLost() {
            return lost;
        }

        public void setLost(int value) {
            lost = value;
        }

        public int getScore() {
            return score;
        }

        public void setScore(int value) {
            score = value;
        }

        public int getRating() {
            return rating;
        }

        public void setRating(int value) {
            rating = value;
        }


        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((UserStatistic) obj);
        }

        protected bool Equals(UserStatistic other) {
            // Plain value comparison of every field. No rule between fields is enforced: won and
            // lost are stored independently, and the setters accept any int.
            return won == other.won && lost == other.lost && score == other.score && rating == other.rating;
        }

        public override int GetHashCode() {
            var hashCode = 0;
            // Worked example with won 1, lost 2, score 0 and rating 0: 1, then 1*397 ^ 2 = 399,
            // then 399*397 = 158403, then 158403*397 = 62885991. The zero checks change nothing
            // for ints, since 0.GetHashCode() is already 0.
            hashCode = (hashCode*397) ^ (won != 0 ? won.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ (lost != 0 ? lost.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ (score != 0 ? score.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ (rating != 0 ? rating.GetHashCode() : 0);
            return hashCode;
        }

    }
}
