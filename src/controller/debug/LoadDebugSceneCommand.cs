/*
 * Loads the debug scene asynchronously and keeps the command retained until loading completes.
 */
using com.telrania.dice.legends.service.assetmanagement.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.debug {

  public class LoadDebugSceneCommand : Command {

    [Inject]
    public IAssetProvider AssetProvider { get; set; }

    public override void Execute() {
      Retain();
      // Release is passed as the completion callback, so the sequence continues only after the
      // scene has loaded.
      AssetProvider.LoadSceneAsync(Scene.Debug.ToString(), Release);
    }
  }
}
