/*
 * Downloads the network config with Unity's WWW and passes the response text to RuntimeConfig for
 * parsing. Execute retains the command and starts a coroutine on the injected manager. The
 * coroutine polls once per frame until the request is done. It then either parses the body, or
 * logs the error, dispatches maintenance mode with code "5" and fails. Release runs at the end of
 * both paths.
 */
using System.Collections;
using com.telrania.dice.legends.model.login;
using com.telrania.dice.legends.util;
using GoogleAnalytics;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.application {
    public class LoadNetworkConfigCommand : EventCommand {
        [Inject]
        public ICoroutineManager CoroutineManager { get; set; }

        [Inject]
        public ILoginModel LoginModel { get; set; }

        [Inject]
        public ApplicationSignal.LoadingError LoadingErrorSignal { get; set; }

        [Inject]
        public ApplicationSignal.MaintenanceMode MaintenanceModeSignal { get; set; }


        public override void Execute() {
            Client.SendScreenHit("Loading_LoadNetworkConfigCommand");
            Retain();

            // A config path on the login model overrides the built-in URL. Only null falls
            // through, so an empty string is used as it is.
            string configPath = LoginModel.ConfigPath ?? RuntimeConfig.ConfigUrl;

            WWW www = new WWW(configPath);

            DlLogger.LogInfo(DlLogger.LogCategory.Application, "Loading network config from: " + configPath);

            CoroutineManager.StartCoroutine(HandleDownload(www));
        }

        private IEnumerator HandleDownload(WWW www) {
            while (!www.isDone) {
                yield return null;
            }

            if (string.IsNullOrEmpty(www.error)) {
                RuntimeConfig.ParseNetworkConfig(www.text);
            } else {
                DlLogger.LogError(DlLogger.LogCategory.Application, "Error loading network config. " + www.error);
                MaintenanceModeSignal.Dispatch("5");

                Fail();
            }

            Release();
        }
    }
}
