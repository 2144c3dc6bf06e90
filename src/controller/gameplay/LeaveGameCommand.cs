/*
 * Hides the head-to-head result popups and, if the local user is in the game room, leaves it. The
 * command stays retained until the server reports that this user has exited.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.gameplay {

  public class LeaveGameCommand : Command {

    [Inject]
    public IGameServer GameServer { get; set; }

    [Inject]
    public ISfsRoomProxy<GameRoomVariable> RoomModel { get; set; }

    [Inject]
    public IUserModel UserModel { get; set; }

    [Inject]
    public PopupSignal.HidePopup HidePopupSignal { get; set; }

    public override void Execute() {
      // Both popups are hidden before the room check, so they close even when there is no room to
      // leave.
      HidePopupSignal.Dispatch(AssetName.GetAssetName(Widget.WinHeadToHeadPopup));
      HidePopupSignal.Dispatch(AssetName.GetAssetName(Widget.LoseHeadToHeadPopup));
      // With no room, or when the user isn't in it, the command ends unretained.
      if (RoomModel.Room == null || !RoomModel.Room.ContainsUser(UserModel.User)) {
        return;
      }
      Retain();
      // Subscribing before LeaveRoom ensures the exit event can't arrive unobserved.
      RoomModel.UserExitRoom += OnUserExitRoom;
      GameServer.LeaveRoom(RoomModel.Room.Id);
      Debug.Log("Leave gameplay room");
    }

    /// <summary>
    /// Exit events for other users are ignored, and the command stays retained.
    /// </summary>
    private void OnUserExitRoom(Sfs2X.Entities.User user) {
      if (UserModel.User != user) {
        return;
      }
      // Unsubscribing before Release stops later exit events from reaching a finished command.
      RoomModel.UserExitRoom -= OnUserExitRoom;
      Release();
    }
  }
}
