/*
 * Sets up the StrangeIoC MVCS context for the gameplay scene. The constructor binds the table
 * view, the popup asset registry and the context view taken from the scene, and keeps the screen
 * awake. mapBindings registers the gameplay services as singletons, two named tip settings, a
 * default dice item, the mediators for each gameplay view, the commands and shared signal
 * instances. OnRemove restores the sleep setting and disposes the gameplay models.
 */
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.controller.gameplay.cheat;
using com.telrania.dice.legends.controller.network;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.model.game.common;
using com.telrania.dice.legends.service.assetmanagement;
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.service.gameplay.api;
using com.telrania.dice.legends.service.gameplay.impl;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.network.impl;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.audio;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.gameplay.common.components;
using com.telrania.dice.legends.view.gameplay.common.components.combinations;
using com.telrania.dice.legends.view.gameplay.common.components.sfx;
using com.telrania.dice.legends.view.gameplay.components;
using strange.extensions.context.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.common
{
    public class GameplayContext : MVCSContext
    {
        public GameplayContext(GameplayContextView view, bool autoMapping) : base(view, autoMapping)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Gameplay, "Context init");
            // Set back to SystemSetting in OnRemove.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            injectionBinder.Bind<TableView>().ToValue(view.TableView);
            injectionBinder.Bind<IAssetRegistry>().ToValue(view.PopupAssetRegistry);
            // ToValue binds these existing scene objects, so every injection receives that same
            // instance.
            injectionBinder.Bind<IGameplayContextView>().ToValue(view);
        }

        protected override void mapBindings()
        {
            // The non-generic Bind overload is used for the generic room proxy. ToSingleton gives
            // one shared instance for the whole context.
            injectionBinder
                .Bind(typeof(ISfsRoomProxy<GameRoomVariable>))
                .To(typeof(SmartFoxRoomProxy<GameRoomVariable>))
                .ToSingleton();

            injectionBinder.Bind<RollDiceTrigger>().To<RollDiceTrigger>().ToSingleton();
            injectionBinder.Bind<IScoringProcessor>().To<ScoringProcessor>().ToSingleton();
            injectionBinder.Bind<ScoringContext>().To<ScoringContext>().ToSingleton();

            //  ------- User dice customization -------
            injectionBinder.Bind<float>().ToName(GameplaySettings.TipDelay).ToValue(4f);
            // This sits next to the TipDelay value of 4 seconds above. GameplayHintsMediator reads
            // that value to delay dice hints, and it only sets the hints up when the value is
            // above zero.
            injectionBinder.Bind<int>().ToName(GameplaySettings.TipLevelThreshold).ToValue(15);
            // One UserItem is built here, of type DICE with template name dice_default, and every
            // injection of UserItem in this context receives this same object.
            injectionBinder.Bind<UserItem>().ToValue(new UserItem(-1, 1, false,
                new ItemTemplate(-1, null, "dice_default", null, ItemType.DICE)));
            //  ------- User dice customization -------

            mediationBinder.Bind<GameplaySfx>().ToMediator<GameplaySfxMediator>();
            // Each mediator is created when a view of the bound type registers with the context,
            // and it gets that view injected.
            mediationBinder.Bind<InputListener>().ToMediator<InputMediator>();
            mediationBinder.Bind<NavigationBarView>().ToMediator<IngameNavigationBarMediator>();
            mediationBinder.Bind<ContextMenuView>().ToMediator<ContextMenuMediator>();
            mediationBinder.Bind<GameplayPopupContainer>().ToMediator<GameplayPopupContainerMediator>();
            mediationBinder.Bind<GameplayHints>().ToMediator<GameplayHintsMediator>();
            mediationBinder.Bind<CombinationsPanel>().ToMediator<CombinationsPanelMediator>();
            mediationBinder.Bind<DlAudioMixer>().ToMediator<AudioMixerMediator>();
            mediationBinder.Bind<BadConnectionHintView>().ToMediator<BadConnectionHintMediator>();

            // Pooled commands reuse their instances across dispatches.
            commandBinder.Bind<RollDiceCommand>().To<RollDiceCommand>().Pooled();
            commandBinder.Bind<GetCheatDiceCommand>().To<GetCheatDiceCommand>().Pooled();
            // Dispatching CollectDiceCommand runs CollectDiceCommand and then ClearTableCommand,
            // each one starting after the one before it finishes.
            commandBinder.Bind<CollectDiceCommand>().InSequence()
                .To<CollectDiceCommand>()
                .To<ClearTableCommand>()
                .Pooled();
            // GameplayContextView dispatches this sequence when ConnectionLost fires. It checks
            // the connection, logs in to the client service, connects and logs in to the game
            // server, then exits to the lobby. Unlike the commands above, it is not pooled.
            commandBinder.Bind<ReconnectGameServerCommand>().InSequence()
                .To<CheckInternetConnectionCommand>()
                .To<LoginClientServiceCommand>()
                .To<ConnectGameServerCommand>()
                .To<LoginGameServerCommand>()
                .To<ExitToLobbyCommand>();

            // Signals are bound as single instances so that listeners added by mediators and
            // dispatches from elsewhere in the context meet on the same object.
            injectionBinder.Bind<GameplaySignal.HighlightScoringDice>()
                .ToValue(new GameplaySignal.HighlightScoringDice());
            injectionBinder.Bind<GameplaySignal.ClearDiceHighlights>().ToValue(new GameplaySignal.ClearDiceHighlights());
            injectionBinder.Bind<GameplaySignal.DiceAssetsLoaded>().ToValue(new GameplaySignal.DiceAssetsLoaded());

            injectionBinder.Bind<ICustomizableAssetProvider>().To<CustomizableAssetProvider>().ToSingleton();
        }

        /// <summary>
        /// The gameplay model is disposed only when the state machine has not reached Finish, while
        /// the state model is disposed in every case, after the gameplay model.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            DlLogger.LogInfo(DlLogger.LogCategory.Gameplay, "Context closed");
            var model = injectionBinder.GetInstance<IGameplayState>();
            if (!model.IsInState(State.Finish))
            {
                var gameplayModel = injectionBinder.GetInstance<IGameplayModel>();
                gameplayModel.Dispose();
            }

            model.Dispose();
        }
    }
}
