/*
 * Starts a game from a template only if the user's chips cover its cost. The balance is read from
 * the profile user variable. When chips suffice, the game is selected immediately without
 * retaining. Otherwise the command retains, listens for payment success and failure, and calls
 * GetCoins. After a successful purchase it checks the balance again. The Fail override always
 * releases, and Release detaches both payment handlers.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.payments.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.overlay;
using Sfs2X.Entities.Data;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.gameplay {

  public partial class StartGameWithCheckCoins : EventCommand {

    /// <summary>
    /// Set from the event data at the start of Execute; every later step reads its Template.
    /// </summary>
    private Settings _settings;

    [Inject(PlayerType.Me)]
    public ISfsUserProxy<GameUserVariable> UserVariableProxy { get; set; }

    [Inject]
    public IUserModel UserModel { get; set; }

    [Inject]
    public PopupSignal.ShowPopupSignal ShowPopupSignal { get; set; }

    [Inject]
    public IAssetRegistry PopupAssetRegistry { get; set; }

    [Inject]
    public IPaymentsService PaymentService { get; set; }

    [Inject]
    public ILobbyModel LobbyModel { get; set; }

    public override void Execute() {
      _settings = (Settings)evt.data;
      if (IsCoinsEnough()) {
        StartGame();
      } else {
        // Retaining before subscribing keeps the command alive until a payment event arrives.
        Retain();
        PaymentService.BuyItemSuccess += OnBuyItemSuccess;
        // The Fail override is subscribed directly, so a failed purchase fails and releases the
        // command.
        PaymentService.BuyItemFailed += Fail;
        GetCoins();
      }
    }

    private void OnBuyItemSuccess() {
      DlLogger.LogInfo(DlLogger.LogCategory.Payments, "StartGameWithCheckCoins, BuyItemSuccess");
      if (IsCoinsEnough()) {
        DlLogger.LogInfo(DlLogger.LogCategory.Payments, "StartGameWithCheckCoins, IsCoinsEnough");
        StartGame();
        Release();
      } else {
        DlLogger.LogInfo(DlLogger.LogCategory.Payments, "StartGameWithCheckCoins, Not Enough coins after purchase");
        // Still short after buying, the command fails; the Fail override also releases it.
        Fail();
      }
    }

    private void StartGame() {
      TimeTracker.StartTimer(_settings.Template.GameType.ToString());
      LobbyModel.SelectGame(_settings.Template);
    }

    private bool IsCoinsEnough() {
      // The proxy is pointed at the current user before each read, so the PROFILE variable comes
      // from this user.
      UserVariableProxy.User = UserModel.User;
      ProfileDataResponse profileData = (ProfileDataResponse) UserVariableProxy.GetVariable<ISFSObject>(GameUserVariable.PROFILE).GetClass("data");
      // Equal counts pass: cost 500 with 500 chips starts the game.
      return profileData.UserBalance.Chips >= _settings.Template.Cost;
    }

    /// <summary>
    /// Release follows base.Fail, so every failure path also detaches the payment handlers.
    /// </summary>
    public override void Fail() {
      base.Fail();
      Release();
    }

    public override void Release() {
      base.Release();
      PaymentService.BuyItemSuccess -= OnBuyItemSuccess;
      PaymentService.BuyItemFailed -= Fail;
    }

    public class Settings {
      public readonly GameTemplate Template;

      public Settings(GameTemplate template) {
        Template = template;
      }
    }
  }
}
