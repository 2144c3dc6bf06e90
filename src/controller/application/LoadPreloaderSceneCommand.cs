/*
 * Asks for the preloader scene through the scene signal, unless it is already the active scene.
 */
using com.telrania.dice.legends.service.assetmanagement.api;
using GoogleAnalytics;
using strange.extensions.command.impl;
using UnityEngine.SceneManagement;

namespace com.telrania.dice.legends.controller.application {
    public class LoadPreloaderSceneCommand : Command {
        [Inject]
        public IAssetProvider AssetProvider { get; set; }

        [Inject]
        public SceneSignal.LoadScene LoadSceneSignal { get; set; }


        public override void Execute() {
            // The check compares by name, so the Preloader enum name must match the scene name
            // exactly. On a match, neither the analytics hit nor the signal is sent.
            if (SceneManager.GetActiveScene().name == Scene.Preloader.ToString()) {
                return;
            }

            Client.SendScreenHit("Loading_LoadPreloaderSceneCommand");
            LoadSceneSignal.Dispatch(Scene.Preloader);
        }
    }
}
