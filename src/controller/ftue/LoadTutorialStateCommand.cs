using com.telrania.dice.legends.service.ftue;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.ftue {

  /// <summary>
  /// Loads the player's tutorial state and stays retained until it is loaded, so a sequence goes
  /// on only once the state can be queried.
  /// </summary>
  public class LoadTutorialStateCommand : EventCommand {

    [Inject]
    public ITutorialService TutorialService { get; set; }

    public override void Execute() {
      Retain();
      TutorialService.LoadTutorialState(Release);
    }
  }
}
