namespace com.telrania.dice.legends {

    /// <summary>
    /// The game's entry to the Google Analytics plugin: callers reach the plugin's static hit
    /// calls through GoogleAnalytics.Client and start the session once at launch.
    /// </summary>
    public static class GoogleAnalytics {

        /// <summary>
        /// Starts the tracking session; AppVersion is set before this so the session carries it.
        /// </summary>
        public static void StartTracking() {
            Client.StartSession();
        }

        public class Client : global::GoogleAnalytics.Client {
        }
    }
}
