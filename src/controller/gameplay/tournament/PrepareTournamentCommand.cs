/*
 * Shows the waiting-for-opponents popup, then sends a client-ready request without a response
 * callback. The command is retained at the start of Execute.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay;
using com.telrania.dice.legends.view.overlay.popup;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.gameplay.tournament {

  public class PrepareTournamentCommand : Command {

    [Inject]
    public IGameServer GameServer { get; set; }

    [Inject]
    public PopupSignal.ShowPopupSignal ShowPopupSignal { get; set; }

    [Inject]
    public PopupSignal.HidePopup HidePopupSignal { get; set; }

    [Inject]
    public IAssetRegistry PopupAssetRegistry { get; set; }

    [Inject]
    public IGameplayModel GameplayModel { get; set; }

    public override void Execute() {
      // Retained at the start, before the popup is shown.
      Retain();

      // The popup receives 30, a heading, a subtitle and an empty fourth string.
      ShowPopupSignal.Dispatch(new PopupData {
        AssetName = AssetName.GetAssetName(Widget.WaitingOpponent),
        AssetBundleName = PopupAssetRegistry.GetAssetBundle(AssetName.GetAssetName(Widget.WaitingOpponent)),
        Payload = new WaitingForOpponents.Args(30, "GAME STARTS IN:", "Waiting for other players...", string.Empty)
      });

      // This overload takes no callback, so nothing here reacts to the server's answer.
      GameServer.SendRequest(ServiceType.GAME_PLAY, new ClientReadyRequest());
  }
}
}
