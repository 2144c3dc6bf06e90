/*
 * Holds build constants, fixed links and process-wide mutable settings, and parses downloaded
 * network configuration text into a static property.
 */
using System;
using com.telrania.dice.legends.model.config;
using Newtonsoft.Json;
using UnityEngine;

namespace com.telrania.dice.legends {
    public static class RuntimeConfig {
	    
        /// <summary>
        /// VersionLabel repeats Version and BuildNumber joined by a dot, so all three must be
        /// changed together.
        /// </summary>
        public const string VersionLabel = "0.4.1.2201";
        public const string Version     = "0.4.1";
        public const int BuildNumber    = 2201;
        
        public const string ConfigUrl = "https://www.game.example/network-config-0.2.23.json";

        public const string TelraniaUrl = "http://www.publisher.example";
        public const string CustomerSupport = "https://support.example/dice_legends_support_pc_main.do";
        
        public const string TermsOfService = "https://www.publisher.example/terms-of-service.html";
        public const string PrivacyPolicy  = "https://www.publisher.example/privacy-policy.html";

        /// <summary>
        /// Plain static strings shared by the whole process, which any code may set.
        /// </summary>
        public static string CurrentQuality      { get; set; }
        public static string CurrentPlatform     { get; set; }        
        
        /// <summary>
        /// Stays null until ParseNetworkConfig succeeds.
        /// </summary>
        public static INetworkConfig NetworkConfig { get; private set; }

        public static void ParseNetworkConfig(string rawData) {
            // Json.NET deserializes into the concrete NetworkConfig type. If the text is malformed
            // it throws, and the previous value stays in place.
            NetworkConfig = JsonConvert.DeserializeObject<NetworkConfig>(rawData);
        }
    }
}
