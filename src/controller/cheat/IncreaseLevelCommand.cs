/*
 * Simulates a level-up by building a ProgressDataPush from the current user model. It passes that
 * push to the PROFILE extension proxy's HandleResponse as if the server had sent it. The push
 * carries the lobby templates unlocked at the next level.
 */
using System.Collections;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.network.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.cheat {

  public class IncreaseLevelCommand : EventCommand {

    [Inject]
    public IGameServer GameServer { get; set; }

    [Inject]
    public IUserModel UserModel { get; set; }

    [Inject]
    public ILobbyModel LobbyModel { get; set; }

    public override void Execute() {
      ArrayList availableGames = new ArrayList();
      int size = LobbyModel.GameListSize;
      for (int i = 0; i < size; ++i) {
        GameTemplate template;
        // Indices for which the lobby model has no template are skipped.
        if (!LobbyModel.TryGetTemplate(i, out template)) {
          continue;
        }
        // Only templates whose GameLevel is exactly one above the user's level are kept; at level
        // 4 only level-5 games go in.
        if (template.GameLevel != UserModel.Level + 1) {
          continue;
        }
        availableGames.Add(template);
      }

      // Values derive from the model. For example, Level 4, NextLevelExpirience 1000 and
      // PreviousLevelExpirience 400 give a balance at level 5 with 1001, then 1000, level 6, and
      // 2·1000−400 = 1600.
      ProgressDataPush updateMessage = new ProgressDataPush(
        new UserBalance(
          UserModel.CoinsBalance,
          UserModel.Level + 1,
          UserModel.NextLevelExpirience + 1
        ),
        BalanceTransactionType.LEVEL_UP_BONUS,
        2000,
        UserModel.NextLevelExpirience,
        UserModel.Level + 2,
        UserModel.NextLevelExpirience * 2 - UserModel.PreviousLevelExpirience,
        availableGames
      );
      GameServer.GetExtensionProxy(ServiceType.PROFILE).HandleResponse(updateMessage, null);
    }
  }

}
