/*
 * Pairs an item template with its unlock conditions for the SmartFox and JSON serializers.
 * Conditions sit in an untyped ArrayList and are exposed as a typed sequence; equality and hashing
 * use the template alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Protocol.Serialization;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	/// <summary>
	/// An item a game template awards, with the conditions that unlock it.
	/// </summary>
	public class GameTemplateItem : SerializableSFSType {

		private ItemTemplate itemTemplate;
		/// <summary>
		/// Elements are cast to ItemCondition on each read, so an element of any other type throws
		/// there.
		/// </summary>
		private ArrayList itemConditions;

		public GameTemplateItem() { }

		public GameTemplateItem(ItemTemplate itemTemplate, ArrayList itemConditions) {
			this.itemTemplate = itemTemplate;
			this.itemConditions = itemConditions;
		}

		[JsonProperty("itemTemplate")]
		public ItemTemplate ItemTemplate {
			get { return this.itemTemplate; }
			set { this.itemTemplate = value; }
		}

		/// <summary>
		/// Returns a fresh List each time; null when none were sent.
		/// </summary>
		[JsonProperty("itemConditions")]
		public IEnumerable<ItemCondition> ItemConditions {
			// Because each read makes a copy, changes to the returned list never reach the stored
			// conditions.
			get { return this.itemConditions == null ? null : this.itemConditions.Cast<ItemCondition>().ToList(); }
			set { this.itemConditions = value == null ? null : new ArrayList(value.ToList()); }
		}

		public override bool Equals(object obj) {
			if (ReferenceEquals(null, obj))
			{
				return false;
			}
			if (ReferenceEquals(this, obj))
			{
				return true;
			}
			if (obj.GetType() != this.GetType())
			{
				return false;
			}
			// Conditions are ignored, as in GetHashCode, so two items with the same template are
			// equal.
			return Equals(this.itemTemplate, ((GameTemplateItem) obj).itemTemplate);
		}

		public override int GetHashCode() {
			return this.itemTemplate != null ? this.itemTemplate.GetHashCode() : 0;
		}
	}
}
