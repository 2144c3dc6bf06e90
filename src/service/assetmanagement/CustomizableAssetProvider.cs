/*
 * Loads a dice's gameplay asset from the bundle named by its item template and announces it
 * through DiceAssetsLoaded. If loading fails, it tries again with the injected default dice.
 */
using System;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.Assets.Scripts.view.gameplay.common;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.util;

namespace com.telrania.dice.legends.service.assetmanagement
{
    public class CustomizableAssetProvider : ICustomizableAssetProvider
    {
        [Inject]
        public IAssetProvider AssetProvider { get; set; }

        [Inject]
        public UserItem DefaultDice { get; set; }

        [Inject]
        public GameplaySignal.DiceAssetsLoaded DiceAssetsLoadedSignal { get; set; }

        /// <summary>
        /// dice must not be null. The result arrives later through the signal, not through a return
        /// value.
        /// </summary>
        public void LoadGameplayDice(UserItem dice, IUserModel userModel)
        {
            if (dice == null)
            {
                throw new ArgumentNullException("dice");
            }

            var bundleName = dice.ItemTemplate.BundleName;

            AssetProvider.LoadAsset<GameplayDiceAsset>(GameplayDiceAsset.AssetName, bundleName, asset =>
            {
                if (asset == null)
                {
                    // Stops the fallback from repeating: if the default dice fails, this throws
                    // inside the callback instead of retrying again.
                    if (dice.Equals(DefaultDice))
                    {
                        throw new Exception("Default dice doesn't available");
                    }

                    DlLogger.LogError("Failed to load dice assets. Attempting to load default dice assets instead of custom");

                    // userModel is passed on unchanged, so the signal carries the same model.
                    LoadGameplayDice(DefaultDice, userModel);
                }
                else
                {
                    DiceAssetsLoadedSignal.Dispatch(userModel, asset);                
                }
            });
        }
    }
}
