/*
 * Describes one item a user owns: its id, how many are held, whether it is selected, and the
 * ItemTemplate it refers to. Each field has a JSON-mapped property and Java-style accessors over
 * the same storage; the flag's getter is isSelected. Equality covers all four fields.
 */
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;


namespace com.telrania.dice.legends.model.dto {
    /// <summary>
    /// A class for User Item. push in profile
    /// </summary>
    public class UserItem : SerializableSFSType {

        /// <summary>
        /// user item id...
        /// </summary>
        private long id;
        /// <summary>
        /// count of items
        /// </summary>
        private int itemCount;
        /// <summary>
        /// true if item selected ( need to append in lobby/profile...) 
        /// </summary>
        private bool selected;
        /// <summary>
        /// reference to template item.
        /// </summary>
        private ItemTemplate itemTemplate;

        /// <summary>
        /// Leaves id and count at 0, selected false and the template null until the setters fill
        /// them.
        /// </summary>
        public UserItem() {

        }

        public UserItem(long id, int itemCount, bool selected, ItemTemplate itemTemplate) {
            this.id = id;
            this.itemCount = itemCount;
            this.selected = selected;
            this.itemTemplate = itemTemplate;
        }

        [JsonProperty("id")]
        public long Id {
            get {
                return id;
            }
            set {
                id = value;
            }
        }

        [JsonProperty("itemCount")]
        public int ItemCount {
            get {
                return itemCount;
            }
            set {
                itemCount = value;
            }
        }

        [JsonProperty("selected")]
        public bool Selected {
            get {
                return selected;
            }
            set {
                selected = value;
            }
        }

        [JsonProperty("itemTemplate")]
        public ItemTemplate ItemTemplate {
            get {
                return itemTemplate;
            }
            set {
                itemTemplate = value;
            }
        }

        public long getId() {
            return id;
        }

        public void setId(long value) {
            id = value;
        }

        public int getItemCount() {
            return itemCount;
        }

        public void setItemCount(int value) {
            itemCount = value;
        }

        public bool isSelected() {
            return selected;
        }

        public void setSelected(bool value) {
            selected = value;
        }

        public ItemTemplate getItemTemplate() {
            return itemTemplate;
        }

        public void setItemTemplate(ItemTemplate value) {
            itemTemplate = value;
        }


        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((UserItem) obj);
        }

        protected bool Equals(UserItem other) {
            // Id, count and flag compare by value. itemTemplate uses ==, so items pointing at
            // distinct but equal template objects are unequal unless ItemTemplate overloads that
            // operator.
            return id == other.id && itemCount == other.itemCount && selected == other.selected && itemTemplate == other.itemTemplate;
        }

        public override int GetHashCode() {
            var hashCode = 0;
            hashCode = (hashCode*397) ^ (id != 0L ? id.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ (itemCount != 0 ? itemCount.GetHashCode() : 0);
            // The flag adds 1 when true, since bool.GetHashCode of true is 1, and 0 when false.
            // Example with id 5, count 1, selected and no template: 5, then 5*397 ^ 1 = 1984, then
            // 1984*397 ^ 1 = 787649, then 787649*397 ^ 0 = 312696653.
            hashCode = (hashCode*397) ^ (selected ? selected.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ (itemTemplate != null ? itemTemplate.GetHashCode() : 0);
            return hashCode;
        }

    }
}
