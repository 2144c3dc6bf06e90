/*
 * Marks the tutorial finished by calling Complete on the TutorialController found in the loaded
 * scene.
 */
using com.telrania.dice.legends.service.ftue;
using com.telrania.dice.legends.view.ftue;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.cheat {

  public class PassTutorialCommand : EventCommand {

    [Inject]
    public ITutorialService TutorialService { get; set; }

    public override void Execute() {
      // FindObjectOfType returns null when no active TutorialController exists, so this call then
      // throws.
      Object.FindObjectOfType<TutorialController>().Complete();
    }
  }
 
}
