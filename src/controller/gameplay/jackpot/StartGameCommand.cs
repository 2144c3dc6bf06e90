/*
 * Sends a client-ready request and holds the command until the server answers, failing it on any
 * non-OK result code.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.network.api;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.gameplay.jackpot {

  public class StartGameCommand : Command {

    [Inject]
    public IGameServer GameServer { get; set; }

    public override void Execute() {
      Retain();
      GameServer.SendRequest<ClientReadyRequest, ClientReadyResponse>(ServiceType.GAME_PLAY, new ClientReadyRequest(), OnResponse);
    }

    private void OnResponse(ClientReadyResponse response) {
      // An error logs the whole response and fails the command, so the sequence stops; Release
      // still follows.
      if (response.Result.ErrorCode != ErrorCode.OK) {
        Debug.LogError(response);
        Fail();
      }
      Release();
    }
  }
}
