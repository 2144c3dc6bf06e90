/*
 * Switches the application state to scene loading and loads the scene named in the event data in
 * the background. The command stays retained until the load callback runs, which releases it and
 * fires the preloader's success trigger.
 */
using com.telrania.dice.legends.model.application;
using com.telrania.dice.legends.model.preloader;
using com.telrania.dice.legends.service.assetmanagement.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.preloader
{
    public class PreloadSceneCommand : EventCommand
    {
        [Inject]
        public IAssetProvider AssetProvider { get; set; }

        [Inject]
        public PreloaderState PreloaderState { get; set; }

        [Inject]
        public ApplicationState ApplicationState { get; set; }

        public override void Execute()
        {
            Retain();
            ApplicationState.Fire(ApplicationState.Trigger.LoadScene);
            // The event data must be a Scene, and its ToString() value is the scene name passed to
            // the asset provider.
            Scene scene = (Scene)evt.data;
            AssetProvider.LoadSceneInBackground(scene.ToString(), OnComplete);
        }

        public void OnComplete()
        {
            Release();
            PreloaderState.FireTriggerSuccess();
        }
    }
}
