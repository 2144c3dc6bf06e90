/*
 * Envelope for a command, made of a version, a service type, a payload body and a uuid. Version
 * and service type are stored as ints and appear as enums through the properties, while the
 * get/set methods expose the raw ints. Equality compares the ints and the uuid by value and the
 * body by reference.
 */
using Newtonsoft.Json;
using UnityEngine;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class BaseCommand : SerializableSFSType {

        public BaseCommand() {
        }

        /// <summary>
        /// This constructor assigns through the properties, which cast each enum to its int value.
        /// </summary>
        public BaseCommand(VersionType version, ServiceType serviceType, SerializableSFSType body, string uuid) {

            this.Version = version;
            this.ServiceType = serviceType;
            this.Body = body;
            this.Uuid = uuid;
        }

        /// <summary>
        /// This constructor stores the raw ints exactly as given, so any int is accepted.
        /// </summary>
        public BaseCommand(int version, int serviceType, SerializableSFSType body, string uuid) {

            this.version = version;
            this.serviceType = serviceType;
            this.body = body;
            this.uuid = uuid;
        }

        [JsonProperty("version")]
        public VersionType Version {
            // The cast does not check the value, so an int with no matching enum member comes back
            // as that bare number.
            get { return (VersionType)version; }
            set { version = (int)value;}
        }

        [JsonProperty("serviceType")]
        public ServiceType ServiceType {
            get { return (ServiceType)serviceType; }
            set { serviceType = (int)value; }
        }

        /// <summary>
        /// Body is typed as the SFS base type, and the concrete payload class is whatever the
        /// caller set.
        /// </summary>
        [JsonProperty("body")]
        public SerializableSFSType Body {
            get { return body; }
            set { body = value; }
        }

        [JsonProperty("uuid")]
        public string Uuid {
            get { return uuid; }
            set { uuid = value; }
        }


		private int version;
		private int serviceType;
		private SerializableSFSType body;
		private string uuid;
        public int getVersion() {
            return version;
        }
        public void setVersion(int value) {
            version = value;
        }
        public int getServiceType() {
            return serviceType;
        }
        public void setServiceType(int value) {
            serviceType = value;
        }
        public SerializableSFSType getBody() {
            return body;
        }
        public void setBody(SerializableSFSType value) {
            body = value;
        }
        public string getUuid() {
            return uuid;
        }
        public void setUuid(string value) {
            uuid = value;
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((BaseCommand)obj);
        }

        protected bool Equals(BaseCommand other) {
            // Body is compared by reference, so two commands with equal but separate bodies
            // differ, while uuid uses string value equality.
            return version == other.version && serviceType == other.serviceType && ReferenceEquals(body, other.body) && uuid == other.uuid;
        }

        public override int GetHashCode() {
            unchecked {
                var hashCode = 0;
                // Uses the same multiply-by-397-and-XOR mix over four fields, and a null body or
                // uuid contributes 0.
                hashCode = (hashCode * 397) ^ (version != 0 ? version.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (serviceType != 0 ? serviceType.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (body != null ? body.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (uuid != null ? uuid.GetHashCode() : 0);

                return hashCode;
            }
        }
	}
}
