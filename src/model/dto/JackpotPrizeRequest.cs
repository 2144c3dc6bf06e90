/*
 * Carries a list of template ids, held as strings inside an untyped ArrayList. The Json.NET
 * property TemplateIds converts to and from a typed list, while the constructor and
 * getTemplateIds/setTemplateIds pass the ArrayList unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Protocol.Serialization;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	public class JackpotPrizeRequest : SerializableSFSType {
		public JackpotPrizeRequest()
			: base() {
		}

		public JackpotPrizeRequest(ArrayList templateIds)
			: base() {
			this.templateIds = templateIds;
		}

		private ArrayList templateIds;

		[JsonProperty("templateIds")]
		public IEnumerable<String> TemplateIds {
			get {
				// Elements must be strings. Cast<String> throws InvalidCastException on the first
				// element of any other type, and each read returns a fresh list.
				return this.templateIds == null
					? null
					: this.templateIds.Cast<String>().ToList();
			}
			set {
				// The incoming sequence is copied, so later edits to the caller's collection do
				// not appear here.
				this.templateIds = value == null
					? null
					: new ArrayList(value.ToList());
			}
		}

		//GETTERS AND SETTERS
		public ArrayList getTemplateIds() {
			return templateIds;
		}

		public void setTemplateIds(ArrayList value) {
			this.templateIds = value;
		}

		public override Boolean Equals(Object obj) {
			if (ReferenceEquals(null, obj))
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			if (obj.GetType() != this.GetType())
				return false;
			return Equals((JackpotPrizeRequest)obj);
		}

		protected Boolean Equals(JackpotPrizeRequest other) {
			// A reference test on the ArrayList, so requests with identical ids in separate lists
			// are not equal.
			return templateIds == other.templateIds;
		}

		public override int GetHashCode() {
			unchecked {
				int hashCode = 0;
				hashCode = (hashCode * 397) ^ (templateIds != null ? templateIds.GetHashCode() : 0);
				return hashCode;
			}
		}

	}
}
