/*
 * Loads the lobby scene when the gameplay tutorial is marked passed, and the tutorial gameplay
 * scene otherwise. The command stays retained until the asset provider calls Release as its load
 * callback.
 */
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.service.ftue;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.application {
    public class StartApplicationCommand : Command {
        [Inject]
        public IAssetProvider AssetProvider { get; set; }

        [Inject]
        public ITutorialService TutorialService { get; set; }


        public override void Execute() {
            Retain();
            AssetProvider.LoadSceneAsync(TutorialService.IsPassed(TutorialType.GameplayTutorial.ToString()) ? Scene.Lobby.ToString() : Scene.TutorialJackpotGameplay.ToString(), Release);
        }
    }
}
