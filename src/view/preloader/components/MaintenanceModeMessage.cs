/*
 * Holds short string codes, one for each maintenance or startup failure reason. The reasons cover
 * config, server and game services login, jackpot and head-to-head start, network config, the
 * asset bundle manifest and server availability.
 */
namespace com.telrania.dice.legends.view.preloader.components
{
    public static class MaintenanceModeMessage
    {
        /// <summary>
        /// Being const strings, these values are copied into every caller at compile time.
        /// </summary>
        public const string MaintenanceInConfig = "1";
        public const string MaintenanceLoginGameServer = "2";
        public const string MaintenanceStartJackpot = "3";
        public const string MaintenanceStartH2H = "4";
        public const string ErrorLoadingNetworkConfig = "5";
        public const string ErrorLoadingAssetBundleManifest = "6";
        public const string ServerIsUnavailable = "7";
        public const string CantLoginToGameServices = "8";
        public const string CantLoginToGameServer = "9";
    }
}
