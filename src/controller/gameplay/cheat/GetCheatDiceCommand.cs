/*
 * Sends a cheat roll request carrying both the requested dice values and the currently selected
 * dice. It holds the command until the server replies. The state machine goes to Synchronize
 * before sending, then to RollDice on success or Restore on an error code.
 */
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.util;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.gameplay.cheat {

  public class GetCheatDiceCommand : EventCommand {

    [Inject]
    public IGameServer GameServer { get; set; }

    [Inject]
    public IGameplayModel GameplayModel { get; set; }

    [Inject]
    public IGameplayState GameplayState { get; set; }

    public override void Execute() {
      Retain();
      // Args comes from the event data. A default Args has null Dice, and new List<int> then
      // throws.
      Args args = (Args) evt.data;
      // Both lists are copies: args.Dice is enumerated once here, and the selection is snapshotted
      // at send time.
      GetCheatDiceRequest request = new GetCheatDiceRequest {
        CheatDice = new List<int>(args.Dice),
        Dice = new List<int>(GameplayModel.SelectedDice),
      };

      // Unlike RollDiceCommand, Synchronize fires before the request is sent.
      GameplayState.Fire(Trigger.Synchronize);
      GameServer.SendRequest<GetCheatDiceRequest, GetDiceResponse>(ServiceType.GAME_PLAY, request, OnResponse);

      DlLogger.Log(DlLogger.LogLevel.Info, DlLogger.LogCategory.Gameplay, "Roll dice. Selected dice: " + StringUtil.FormatEnumerable(GameplayModel.SelectedDice));
    }

    /// <summary>
    /// Release runs after either trigger, so the command ends whatever the error code.
    /// </summary>
    private void OnResponse(GetDiceResponse response) {
      if (response.Result.ErrorCode != ErrorCode.OK) {
        DlLogger.Log(DlLogger.LogLevel.Error, DlLogger.LogCategory.Gameplay, response.Result.ErrorCode);
        GameplayState.Fire(Trigger.Restore);
      } else {
        GameplayState.Fire(Trigger.RollDice);
      }
      Release();
    }

    /// <summary>
    /// Wraps the dice values passed in the event; the enumerable is read only when Execute copies
    /// it.
    /// </summary>
    public struct Args {
      public Args(IEnumerable<int> dices) {
        Dice = dices;
      }

      public IEnumerable<int> Dice { get; private set; }
    }
  }
}
