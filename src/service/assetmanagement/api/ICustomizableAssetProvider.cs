/*
 * Loads gameplay dice from a dice user item and a user model, with no callback or return value.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;

namespace com.telrania.dice.legends.service.assetmanagement.api
{
    public interface ICustomizableAssetProvider
    {
        void LoadGameplayDice(UserItem dice, IUserModel userModel);
    }
}
