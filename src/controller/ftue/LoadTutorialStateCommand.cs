using com.telrania.dice.legends.service.ftue;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.ftue {

  /// <summary>
  /// Carries only an injected tutorial service and defines no Execute of its own.
  /// </summary>
  public class LoadTutorialStateCommand : EventCommand {

    [Inject]
    public ITutorialService TutorialService { get; set; }
  }
}
