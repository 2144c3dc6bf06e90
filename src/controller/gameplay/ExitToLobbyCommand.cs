/*
 * Requests an asynchronous switch to the lobby scene.
 */
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.gameplay {

  public class ExitToLobbyCommand : Command {

    [Inject]
    public SceneSignal.LoadSceneAsync LoadSceneAsyncSignal { get; set; }

    public override void Execute() {
      LoadSceneAsyncSignal.Dispatch(Scene.Lobby);
    }
  }
}
