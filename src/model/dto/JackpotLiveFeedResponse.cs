/*
 * Carries a list of LiveFeed entries in an untyped ArrayList. The Json.NET-facing LiveFeeds
 * property converts to and from a typed list, while the constructor and getLiveFeeds/setLiveFeeds
 * pass the ArrayList itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Protocol.Serialization;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	public class JackpotLiveFeedResponse : SerializableSFSType {
		public JackpotLiveFeedResponse()
			: base() {
		}

		public JackpotLiveFeedResponse(ArrayList liveFeeds)
			: base() {
			this.liveFeeds = liveFeeds;
		}

		private ArrayList liveFeeds;

		[JsonProperty("liveFeeds")]
		public IEnumerable<LiveFeed> LiveFeeds {
			get {
				// Every read builds a new List, and Cast throws InvalidCastException if any
				// element is not a LiveFeed.
				return this.liveFeeds == null
					? null
					: this.liveFeeds.Cast<LiveFeed>().ToList();
			}
			set {
				// Copies the sequence into a new ArrayList, so the caller's collection and this
				// object do not share storage.
				this.liveFeeds = value == null
					? null
					: new ArrayList(value.ToList());
			}
		}

		//GETTERS AND SETTERS
		public ArrayList getLiveFeeds() {
			return liveFeeds;
		}

		public void setLiveFeeds(ArrayList value) {
			this.liveFeeds = value;
		}

		public override Boolean Equals(Object obj) {
			if (ReferenceEquals(null, obj))
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			if (obj.GetType() != this.GetType())
				return false;
			return Equals((JackpotLiveFeedResponse)obj);
		}

		protected Boolean Equals(JackpotLiveFeedResponse other) {
			// ArrayList has no == overload, so two responses are equal only when they share one
			// list instance or both hold null.
			return liveFeeds == other.liveFeeds;
		}

		public override int GetHashCode() {
			unchecked {
				int hashCode = 0;
				hashCode = (hashCode * 397) ^ (liveFeeds != null ? liveFeeds.GetHashCode() : 0);
				return hashCode;
			}
		}

	}
}
