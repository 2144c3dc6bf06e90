/*
 * Sends the currently selected dice to the server as a collect request and holds the command until
 * the reply arrives. The gameplay state machine is moved to Synchronize while waiting, then to
 * CollectDice on success or Restore on an error code.
 */
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.network.api;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.gameplay {

  public class CollectDiceCommand : EventCommand {

    [Inject]
    public IGameplayModel GameplayModel { get; set; }

    [Inject]
    public IGameplayState GameplayState { get; set; }

    [Inject]
    public IGameServer GameServer { get; set; }

    [Inject]
    public IUserModel UserModel { get; set; }

    [Inject]
    public ILobbyModel LobbyModel { get; set; }

    public override void Execute() {
      // Retained so the sequence waits for OnResponse.
      Retain();
      Debug.Log("Collect dices: " + string.Join(",", GameplayModel.SelectedDice.Select(d => d.ToString()).ToArray()) + " " + this);

      // ToList copies the selection, so later changes to SelectedDice don't alter the sent
      // request.
      CollectDiceRequest request = new CollectDiceRequest {
        Dice = GameplayModel.SelectedDice.ToList()
      };
      GameServer.SendRequest<CollectDiceRequest, CollectDiceResponse>(ServiceType.GAME_PLAY, request, OnResponse);
      // Synchronize fires after the request is queued.
      GameplayState.Fire(Trigger.Synchronize);
    }

    private void OnResponse(CollectDiceResponse response) {
      // Any code other than OK is logged and restores the previous state.
      if (response.Result.ErrorCode != ErrorCode.OK) {
        Debug.LogError(response.Result.ErrorCode);
        GameplayState.Fire(Trigger.Restore);
      } else {
        GameplayState.Fire(Trigger.CollectDice);
      }
      // Release runs on both branches, so an error doesn't leave the command retained.
      Release();
    }
  }
}
