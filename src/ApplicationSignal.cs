/*
 * Groups the StrangeIoC signals for loading, preloading, connection and maintenance events as
 * nested types, so each event is bound and dispatched by its own type.
 */
namespace com.telrania.dice.legends {
    using strange.extensions.signal.impl;
    using com.telrania.dice.legends.service.network.api;

    public class ApplicationSignal {

        /// <summary>
        /// Carries the loading progress as a float.
        /// </summary>
        public class LoadingProgress : Signal<float> {}

        public class PreloadStart : Signal {}
        public class PreloadComplete : Signal {}

        public class InternetConnectionError : Signal {}
        /// <summary>
        /// LoadingError and MaintenanceMode carry a string payload, while the other signals here
        /// carry none.
        /// </summary>
        public class LoadingError : Signal<string> {}        
        public class NewVersion : Signal {}
        public class MaintenanceMode : Signal<string> {}
        public class ConnectionLost : Signal {}
        public class ConnectionRestored : Signal {}
   
    }
}
