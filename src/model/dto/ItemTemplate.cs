/*
 * Describes an item template: a numeric id, a title, two bundle name strings and an item type. The
 * type is held as a raw int. The ItemType constructor and the Type property convert at that
 * boundary, while the int constructor and getType/setType bypass the enum. Json.NET maps each
 * property to a lower-camel key, and Equals/GetHashCode cover all five fields in declaration
 * order.
 */
using System;
using Sfs2X.Protocol.Serialization;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	public class ItemTemplate : SerializableSFSType {
		public ItemTemplate()
			: base() {
		}

		public ItemTemplate(long id, String title, String bundleName, String previewBundleName, ItemType type)
			: base() {
			this.id = id;
			this.title = title;
			this.bundleName = bundleName;
			this.previewBundleName = previewBundleName;
			this.type = (int)type;
		}

		public ItemTemplate(long id, String title, String bundleName, String previewBundleName, int type)
			: base() {
			this.id = id;
			this.title = title;
			this.bundleName = bundleName;
			this.previewBundleName = previewBundleName;
			// The int is stored as given without a check against ItemType, so any value is
			// accepted and is later cast back unchanged by Type.
			this.type = type;
		}

		private long id;
		private String title;
		private String bundleName;
		private String previewBundleName;
		private Int32 type;

		[JsonProperty("id")]
		public long Id {
			get {
				return id;
			}

			set {
				this.id = value;
			}
		}

		[JsonProperty("title")]
		public string Title {
			get {
				return title;
			}

			set {
				this.title = value;
			}
		}

		[JsonProperty("bundleName")]
		public string BundleName {
			get {
				return bundleName;
			}

			set {
				this.bundleName = value;
			}
		}

		[JsonProperty("previewBundleName")]
		public string PreviewBundleName {
			get {
				return previewBundleName;
			}

			set {
				this.previewBundleName = value;
			}
		}

		[JsonProperty("type")]
		public ItemType Type {
			get {
				// Like the int constructor, this cast does no validation, so an undefined stored
				// number surfaces as an unnamed ItemType value.
				return (ItemType)this.type;
			}
			set {
				this.type = (int)value;
			}
		}

		//GETTERS AND SETTERS
		public long getId() {
			return id;
		}

		public void setId(long value) {
			this.id = value;
		}

		public String getTitle() {
			return title;
		}

		public void setTitle(String value) {
			this.title = value;
		}

		public String getBundleName() {
			return bundleName;
		}

		public void setBundleName(String value) {
			this.bundleName = value;
		}

		public String getPreviewBundleName() {
			return previewBundleName;
		}

		public void setPreviewBundleName(String value) {
			this.previewBundleName = value;
		}

		public int getType() {
			return type;
		}

		public void setType(int value) {
			this.type = value;
		}

		public override Boolean Equals(Object obj) {
			if (ReferenceEquals(null, obj))
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			if (obj.GetType() != this.GetType())
				return false;
			return Equals((ItemTemplate)obj);
		}

		protected Boolean Equals(ItemTemplate other) {
			// All five fields must match: the three strings by content, the id as a long and the
			// type as its stored int.
			return id == other.id && title == other.title && bundleName == other.bundleName && previewBundleName == other.previewBundleName && type == other.type;
		}

		public override int GetHashCode() {
			unchecked {
				int hashCode = 0;
				hashCode = (hashCode * 397) ^ (id != 0 ? id.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (title != null ? title.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (bundleName != null ? bundleName.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (previewBundleName != null ? previewBundleName.GetHashCode() : 0);
				// Each earlier term is multiplied by 397 once more for every later field, so the
				// hash depends on which field holds which value. Swapping equal-typed values, such
				// as title and bundleName, usually changes it.
				hashCode = (hashCode * 397) ^ (type != 0 ? type.GetHashCode() : 0);
				return hashCode;
			}
		}

	}
}
