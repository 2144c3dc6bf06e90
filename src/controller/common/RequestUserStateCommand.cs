/*
 * Asks for a fresh user profile and bonus state. It ends immediately without waiting for either
 * result.
 */
using com.telrania.dice.legends.service.bonus.api;
using com.telrania.dice.legends.service.userservice.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.common {

  public class RequestUserStateCommand : Command {

    [Inject]
    public IUserService UserService { get; set; }

    [Inject]
    public IBonusService BonusService { get; set; }

    public override void Execute() {
      UserService.UpdateUserProfile();
      BonusService.RequestBonusState();
    }
  }
}
