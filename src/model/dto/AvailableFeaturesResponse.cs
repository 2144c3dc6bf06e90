/*
 * Carries the list of available feature names in an untyped ArrayList. JSON sees it as a typed
 * string sequence, while the get/set methods expose the raw list. Equality compares the list by
 * reference.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using System.Linq;

namespace com.telrania.dice.legends.model.dto {
    
	public class AvailableFeaturesResponse : SerializableSFSType {

        public AvailableFeaturesResponse() {
        }

        public AvailableFeaturesResponse(ArrayList features) {
            this.features = features;
        }

        [JsonProperty("features")]
        public IEnumerable<string> Features {
            // Each read builds a new List<string> copy, so editing the result does not touch the
            // stored list. A non-string element throws InvalidCastException here.
            get { return (features == null) ? null : features.Cast<string>().ToList(); }
            // The setter copies the input into a new ArrayList, and null stays null.
            set { features = (value == null) ? null : new ArrayList(value.ToList()); }
        }


		private ArrayList features;
		/// <summary>
		/// Returns the stored list itself, not a copy.
		/// </summary>
		public ArrayList getFeatures() {
			return features;
		}

		public void setFeatures(ArrayList value) {
			features = value;
		}

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((AvailableFeaturesResponse)obj);
        }

        protected bool Equals(AvailableFeaturesResponse other) {
            // Two responses holding separate lists with equal content are not equal. Hashing also
            // uses the list's own hash, which keeps hashing consistent with this comparison.
            return ReferenceEquals(features, other.features);
        }

        public override int GetHashCode() {
            unchecked {
                var hashCode = 0;
                hashCode = (hashCode * 397) ^ (features != null ? features.GetHashCode() : 0);

                return hashCode;
            }
        }
	}
}
