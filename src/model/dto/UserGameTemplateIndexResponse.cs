/*
 * Reply holding a total size and a template index. Both are ints exposed under JSON names of the
 * same spelling, with property and get/set access to shared fields. Equality compares both values.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;


namespace com.telrania.dice.legends.model.dto {
    public class UserGameTemplateIndexResponse : SerializableSFSType {


        private int totalSize;
        private int templateIndex;

        public UserGameTemplateIndexResponse() {

        }

        public UserGameTemplateIndexResponse(int totalSize, int templateIndex) {
            this.totalSize = totalSize;
            this.templateIndex = templateIndex;
        }

        [JsonProperty("totalSize")]
        public int TotalSize {
            get {
                return totalSize;
            }
            set {
                totalSize = value;
            }
        }

        [JsonProperty("templateIndex")]
        public int TemplateIndex {
            get {
                return templateIndex;
            }
            set {
                templateIndex = value;
            }
        }

        public int getTotalSize() {
            return totalSize;
        }

        public void setTotalSize(int value) {
            totalSize = value;
        }

        public int getTemplateIndex() {
            return templateIndex;
        }

        public void setTemplateIndex(int value) {
            templateIndex = value;
        }


        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((UserGameTemplateIndexResponse) obj);
        }

        protected bool Equals(UserGameTemplateIndexResponse other) {
            return totalSize == other.totalSize && templateIndex == other.templateIndex;
        }

        public override int GetHashCode() {
            var hashCode = 0;
            hashCode = (hashCode*397) ^ (totalSize != 0 ? totalSize.GetHashCode() : 0);
            // Order matters here. totalSize is multiplied by 397 before templateIndex is XORed in,
            // so (1, 2) hashes to 397 ^ 2 = 399, while (2, 1) gives 794 ^ 1 = 795. C# arithmetic
            // is unchecked by default, so large sizes wrap around silently.
            hashCode = (hashCode*397) ^ (templateIndex != 0 ? templateIndex.GetHashCode() : 0);
            return hashCode;
        }

    }
}
