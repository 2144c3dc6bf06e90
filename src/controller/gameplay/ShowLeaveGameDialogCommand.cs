using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay;
using com.telrania.dice.legends.view.overlay.popup;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.gameplay {

  /// <summary>
  /// Shows the leave-game popup and holds its handlers. OnCancel fails and releases the command.
  /// </summary>
  public class ShowLeaveGameDialogCommand : EventCommand {

    [Inject]
    public PopupSignal.ShowPopupSignal ShowPopupSignal { get; set; }

    [Inject]
    public PopupSignal.HidePopup HidePopupSignal { get; set; }

    [Inject]
    public IAssetRegistry PopupAssetRegistry { get; set; }

    [Inject]
    public IGameplayModel GameplayModel { get; set; }

    [Inject]
    public ISfsRoomProxy<GameRoomVariable> RoomModel { get; set; }

    /// <summary>
    /// Asks whether to leave the game; Yes releases the command, so the sequence leaves the room
    /// and exits to the lobby, No cancels it.
    /// </summary>
    public override void Execute() {
      Retain();
      RoomModel.AddVariableChangedHandler<GameStatus>(GameRoomVariable.GAME_STATUS, OnGameStatusChange);
      ShowPopupSignal.Dispatch(new PopupData {
        AssetName = AssetName.GetAssetName(Widget.Dialog),
        AssetBundleName = PopupAssetRegistry.GetAssetBundle(AssetName.GetAssetName(Widget.Dialog)),
        Payload = new Dialog.Settings("LEAVE THE GAME?", "Are you sure you want\nto leave the game?", Release, OnCancel, Dialog.ButtonsType.YesNo)
      });
    }

    private void OnGameStatusChange(GameStatus status) {
      // Reaching WAIT_CLIENT_READY closes any open dialog.
      if (status == GameStatus.WAIT_CLIENT_READY) {
        HidePopupSignal.Dispatch(AssetName.GetAssetName(Widget.Dialog));
      }
    }

    private void OnCancel() {
      Fail();
      Release();
    }

    /// <summary>
    /// Release also removes the game-status handler.
    /// </summary>
    public override void Release() {
      base.Release();
      RoomModel.RemoveVariableChangedHandler<GameStatus>(GameRoomVariable.GAME_STATUS, OnGameStatusChange);
    }
  }
}
