using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.preloader.components
{
    /// <summary>
    /// Shows the loading progress from the start of the application until the first scene is
    /// preloaded, and again for every later preload; shows a message when start-up stops on a
    /// missing connection, a new client version, a loading error or maintenance.
    /// </summary>
    public class PreloaderPopupMediator : Mediator
    {
        private const string InternetConnectionMessage = "No internet connection.\nPlease check your connection and restart the game.";
        private const string NewVersionMessage = "A new version of the game is available.\nPlease update to go on playing.";
        private const string MaintenanceMessage = "The game is under maintenance.\nPlease come back later.";
        private const string ConnectionMessage = "Can't connect to the game.\nPlease try again later.";

        [Inject]
        public PreloaderPopupView View { get; set; }

        [Inject]
        public ApplicationSignal.LoadingProgress LoadingProgress { get; set; }

        [Inject]
        public ApplicationSignal.PreloadStart PreloadStart { get; set; }

        [Inject]
        public ApplicationSignal.PreloadComplete PreloadComplete { get; set; }

        [Inject]
        public ApplicationSignal.InternetConnectionError InternetConnectionError { get; set; }

        [Inject]
        public ApplicationSignal.LoadingError LoadingError { get; set; }

        [Inject]
        public ApplicationSignal.NewVersion NewVersion { get; set; }

        [Inject]
        public ApplicationSignal.MaintenanceMode MaintenanceMode { get; set; }

        /// <summary>
        /// The application starts loading as soon as its context starts, so the progress is shown
        /// from here on.
        /// </summary>
        public override void OnRegister()
        {
            LoadingProgress.AddListener(View.SetProgress);
            PreloadStart.AddListener(View.ShowProgress);
            PreloadComplete.AddListener(View.HideProgress);
            InternetConnectionError.AddListener(OnInternetConnectionError);
            LoadingError.AddListener(View.ShowMessage);
            NewVersion.AddListener(OnNewVersion);
            MaintenanceMode.AddListener(OnMaintenanceMode);

            View.SetProgress(0f);
            View.ShowProgress();
        }

        public override void OnRemove()
        {
            LoadingProgress.RemoveListener(View.SetProgress);
            PreloadStart.RemoveListener(View.ShowProgress);
            PreloadComplete.RemoveListener(View.HideProgress);
            InternetConnectionError.RemoveListener(OnInternetConnectionError);
            LoadingError.RemoveListener(View.ShowMessage);
            NewVersion.RemoveListener(OnNewVersion);
            MaintenanceMode.RemoveListener(OnMaintenanceMode);
        }

        private void OnInternetConnectionError()
        {
            View.ShowMessage(InternetConnectionMessage);
        }

        private void OnNewVersion()
        {
            View.ShowMessage(NewVersionMessage);
        }

        /// <summary>
        /// Codes 1 to 4 mean the servers are in maintenance; the others that they can't be reached
        /// or refused the login. The code is shown with the message so a report can name it.
        /// </summary>
        private void OnMaintenanceMode(string code)
        {
            string message;
            switch (code)
            {
                case MaintenanceModeMessage.MaintenanceInConfig:
                case MaintenanceModeMessage.MaintenanceLoginGameServer:
                case MaintenanceModeMessage.MaintenanceStartJackpot:
                case MaintenanceModeMessage.MaintenanceStartH2H:
                    message = MaintenanceMessage;
                    break;

                default:
                    message = ConnectionMessage;
                    break;
            }

            View.ShowMessage(string.Format("{0}\n({1})", message, code));
        }
    }
}
