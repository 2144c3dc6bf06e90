/*
 * Clears the gameplay model's table state.
 */
using com.telrania.dice.legends.model.game.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.gameplay {

  public class ClearTableCommand : Command {

    [Inject]
    public IGameplayModel GameplayModel { get; set; }

    public override void Execute() {
      GameplayModel.Clear();
    }
  }
}
