/*
 * Persistent root object of the Unity scene that starts the StrangeIoC application context and
 * passes Unity lifecycle callbacks on to app services. Awake keeps the object across scene loads,
 * starts analytics and timing, then creates and starts the context. Once the injector has filled
 * the [Inject] properties, PostConstruct registers state entry actions. Later callbacks use those
 * injected services: pause events feed the application state machine and, on Facebook, reactivate
 * the SDK, while quitting disconnects the game server. It also lends its MonoBehaviour coroutine
 * runner to other code through ICoroutineManager.
 */
using System.Collections.Generic;
using com.telrania.dice.legends.model.application;
using com.telrania.dice.legends.model.config;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view;
using com.telrania.dice.legends.view.analytics.appsflyer;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace com.telrania.dice.legends {
    
    public class ApplicationRoot : ContextView, ICoroutineManager {

        /// <summary>
        /// These values are assigned in the Unity inspector and are exposed only through the
        /// read-only properties below.
        /// </summary>
        [SerializeField] Texture2D _defaultUserImage;

        [SerializeField] string _commonAssetBundleName;

        [SerializeField] AppsFlyerTracker _appsFlyerTracker;

        [SerializeField] DlLogger.LogLevel _logLevel;

        [SerializeField] DlLogger.LogCategory[] _logFilter;

        public Texture2D DefaultUserImage {
            get {
                return _defaultUserImage;
            }
        }

        public string CommonAssetBundleName {
            get {
                return _commonAssetBundleName;
            }
        }

        public AppsFlyerTracker AppsFlyerTracker {
            get {
                return _appsFlyerTracker;
            }
        }

        /// <summary>
        /// Set by the StrangeIoC injector, and null until injection has run.
        /// </summary>
        [Inject]
        public IGameServer GameServer { get; set; }

        [Inject]
        public ApplicationState ApplicationState { get; set; }

        [Inject]
        public ISocialPlatformProxy PlatformProxy { get; set; }

        public void Awake() {

            // Kept alive across scene loads, so the context, coroutines and pause and quit
            // callbacks outlive the first scene.
            DontDestroyOnLoad(gameObject);

            // The version label is set on the analytics client before tracking starts, so the
            // first screen hit already carries it.
            GoogleAnalytics.Client.AppVersion = RuntimeConfig.VersionLabel;
            GoogleAnalytics.StartTracking();
            GoogleAnalytics.Client.SendScreenHit("Loading_Start");

            DlLogger.SetLogLevel(DlLogger.LogLevel.Error);
            TimeTracker.StartTimer(TimeTracker.Elements.Initial);
            // The context is built and started here in Awake, before this object's Start runs.
            context = new ApplicationContext(this, true);
            context.Start();
        }

        public void Start() {
            BackgrounService.SetBadgeCount(0);
            BackgrounService.SetDailyBonusBadgeByTimer();

            // Subscribing before the request means a reply raised during GetDeviceTags is not
            // missed.
            AppoxeeBridge.GotDeviceTags += AppoxeeBridgeOnGotDeviceTags;
            AppoxeeBridge.GetDeviceTags();
        }

        private void AppoxeeBridgeOnGotDeviceTags(string[] tags) {
            // Unsubscribing first makes this handler react to only one reply per request.
            AppoxeeBridge.GotDeviceTags -= AppoxeeBridgeOnGotDeviceTags;

            var tagsForRemove = new List<string>();
            foreach (var tag in tags) {
                // Only tags beginning with "Win" are collected; for example, tags {"WinA",
                // "Level5"} lead to removing just "WinA".
                if (tag.StartsWith("Win")) {
                    tagsForRemove.Add(tag);
                }
            }

            // No removal call is made when nothing matched.
            if (tagsForRemove.Count > 0) {
                AppoxeeBridge.RemoveTagsFromDevice(tagsForRemove.ToArray());
            }
        }

        /// <summary>
        /// Runs after the injector has set the [Inject] properties, so ApplicationState can be used
        /// here.
        /// </summary>
        [PostConstruct]
        public void PostConstruct() {

            // Entering either Idle or Loading lowers Unity's background loading priority to Low.
            ApplicationState.Configure(ApplicationState.State.Idle)
                .OnEntry(() => { Application.backgroundLoadingPriority = ThreadPriority.Low; });

            ApplicationState.Configure(ApplicationState.State.Loading)
                .OnEntry(() => { Application.backgroundLoadingPriority = ThreadPriority.Low; });
        }

        public void OnApplicationQuit() {

            // Disconnects only when a connection is open.
            if (GameServer.IsConnected) {
                GameServer.Disconnect();
            }
        }

        /// <summary>
        /// True only while this component is both active and enabled.
        /// </summary>
        public bool IsExist {
            get {
                return isActiveAndEnabled;
            }
        }

        public void OnApplicationPause(bool pauseStatus) {

            DlLogger.LogInfo(DlLogger.LogCategory.Application, "Application pause: " + pauseStatus);

            // Unity passes true when the app goes to the background and false when it returns, and
            // each value maps to the matching state-machine trigger.
            ApplicationState.Fire(pauseStatus ? ApplicationState.Trigger.Pause : ApplicationState.Trigger.Unpause);

            // Facebook activation runs only on resume, and only when Facebook is the active
            // platform.
            if (pauseStatus || PlatformProxy.ActivePlatformType != PlatformType.Facebook) return;

            if (Facebook.Unity.FB.IsInitialized) {
                Facebook.Unity.FB.ActivateApp();
            } else {
                // When the SDK is not ready yet, ActivateApp is passed as the init callback, so it
                // runs after initialization finishes.
                Facebook.Unity.FB.Init(Facebook.Unity.FB.ActivateApp);
            }
        }

        /// <summary>
        /// These explicit interface members forward to MonoBehaviour's coroutine methods, letting
        /// code without its own MonoBehaviour run coroutines on this persistent object.
        /// </summary>
        Coroutine ICoroutineManager.StartCoroutine(System.Collections.IEnumerator routine) {
            return StartCoroutine(routine);
        }

        void ICoroutineManager.StopCoroutine(Coroutine routine) {
            StopCoroutine(routine);
        }
    }
}
