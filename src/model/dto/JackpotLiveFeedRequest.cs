/*
 * Carries a single long template id, exposed as the Json.NET key "templateId" and through a
 * get/set pair over the same private field.
 */
using System;
using Sfs2X.Protocol.Serialization;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	public class JackpotLiveFeedRequest : SerializableSFSType {
		public JackpotLiveFeedRequest()
			: base() {
		}

		public JackpotLiveFeedRequest(long templateId)
			: base() {
			this.templateId = templateId;
		}

		private long templateId;

		[JsonProperty("templateId")]
		public long TemplateId {
			get {
				return templateId;
			}

			set {
				this.templateId = value;
			}
		}

		//GETTERS AND SETTERS
		public long getTemplateId() {
			return templateId;
		}

		public void setTemplateId(long value) {
			this.templateId = value;
		}

		public override Boolean Equals(Object obj) {
			if (ReferenceEquals(null, obj))
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			if (obj.GetType() != this.GetType())
				return false;
			return Equals((JackpotLiveFeedRequest)obj);
		}

		protected Boolean Equals(JackpotLiveFeedRequest other) {
			// A long comparison by value, so any two requests with the same id are equal.
			return templateId == other.templateId;
		}

		public override int GetHashCode() {
			unchecked {
				int hashCode = 0;
				// A zero id hashes to 0, the same as a default-constructed request, which it also
				// equals.
				hashCode = (hashCode * 397) ^ (templateId != 0 ? templateId.GetHashCode() : 0);
				return hashCode;
			}
		}

	}
}
