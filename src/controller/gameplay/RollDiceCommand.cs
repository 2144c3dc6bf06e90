/*
 * Asks the server to roll the selected dice and holds the command until it replies. The state
 * machine goes to Synchronize while waiting, then to RollDice on success or Restore on an error
 * code.
 */
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.util;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.gameplay {

  public class RollDiceCommand : Command {

    [Inject]
    public IGameplayModel GameplayModel { get; set; }

    [Inject]
    public IGameServer GameServer { get; set; }

    [Inject]
    public IGameplayState GameplayState { get; set; }

    public override void Execute() {
      Retain();
      // ToList snapshots SelectedDice at send time.
      GetDiceRequest request = new GetDiceRequest() {
        Dice = GameplayModel.SelectedDice.ToList()
      };
      GameServer.SendRequest<GetDiceRequest, GetDiceResponse>(ServiceType.GAME_PLAY, request, OnResponse);
      // Synchronize fires after the request is queued.
      GameplayState.Fire(Trigger.Synchronize);
      DlLogger.Log(DlLogger.LogLevel.Info, DlLogger.LogCategory.Gameplay, "Roll dice. Selected dice: " + StringUtil.FormatEnumerable(GameplayModel.SelectedDice));
    }

    /// <summary>
    /// Release runs on both branches; a non-OK code logs an error and fires Restore instead of
    /// RollDice.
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
  }
}
