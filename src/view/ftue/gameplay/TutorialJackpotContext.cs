/*
 * Builds the dependency-injection context for the tutorial jackpot game. The constructor binds
 * objects taken from the context view and derives a game template and its result from the view's
 * goal score, round count and jackpot. It then selects that template in the lobby model.
 * mapBindings registers the models, state, triggers, view mediators, signals and commands the
 * framework resolves. The screen is kept awake from construction until OnRemove restores the
 * system setting.
 */
namespace com.telrania.dice.legends.view.ftue.gameplay
{
    using com.telrania.dice.legends.view.common;
    using com.telrania.dice.legends.view.common.components;
    using com.telrania.dice.legends.view.common.components.api;
    using com.telrania.dice.legends.view.audio;
    using com.telrania.dice.legends.view.gameplay.common;
    using com.telrania.dice.legends.view.gameplay.common.components;
    using com.telrania.dice.legends.view.gameplay.common.components.combinations;
    using com.telrania.dice.legends.view.gameplay.common.components.deck;
    using com.telrania.dice.legends.view.gameplay.common.components.sfx;
    using com.telrania.dice.legends.view.gameplay.common.components.userpanel;
    using com.telrania.dice.legends.view.gameplay.components;
    using com.telrania.dice.legends.view.gameplay.jackpot;
    using com.telrania.dice.legends.view.gameplay.tournament.components;
    using com.telrania.dice.legends.view.gameplay.tournament.jackpot.components;
    using com.telrania.dice.legends.Assets.Scripts.view.gameplay.common;
    using com.telrania.dice.legends.controller.application;
    using com.telrania.dice.legends.controller.network;
    using com.telrania.dice.legends.util;
    using model.dto;
    using model.ftue;
    using model.ftue.gameplay;
    using model.game.api;
    using model.game.common;
    using model.game.impl;
    using model.game.jackpot;
    using model.game.tutorial;
    using model.lobby.api;
    using service.gameplay.api;
    using service.gameplay.impl;
    using service.network.api;
    using service.network.impl;
    using Sfs2X.Entities;
    using strange.extensions.context.api;
    using strange.extensions.context.impl;
    using strange.extensions.injector.api;
    using UnityEngine;
    using service.assetmanagement.api;
    using service.assetmanagement;

    public class TutorialJackpotContext : MVCSContext
    {
        public TutorialJackpotContext(TutorialJackpotContextView view, bool autoMapping) : base(view, autoMapping)
        {
            // Keeps the device screen on for the whole tutorial game; OnRemove puts the system
            // setting back.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            // Each of these resolves to the exact object the view references, so injections
            // receive the scene's own instances.
            injectionBinder.Bind<IAssetRegistry>().ToValue(view.PopupAssetRegistry);
            injectionBinder.Bind<IGameplayContextView>().ToValue(view);
            injectionBinder.Bind<TableView>().ToValue(view.TableView);
            injectionBinder.Bind<GameplayDiceAsset>().ToValue(view.DiceAsset);

            // Worked example: a view with goal score 1000, 5 rounds and jackpot 250 yields a
            // template holding those three values, and a result whose coin balance delta is 250,
            // the whole jackpot.
            var gameTemplate = new GameTemplate
            {
                PointToWin = view.GoalScore,
                RoundNumber = view.RoundCount,
                Win = view.Jackpot
            };

            var gameResult = new GameResult
            {
                CoinBalanceDelta = gameTemplate.Win
            };

            // Bound before play starts, so anything injecting GameResult receives this prebuilt
            // result.
            injectionBinder.Bind<GameResult>().ToValue(gameResult);

            // A TutorialRoom is injected wherever a SmartFox Room is requested.
            injectionBinder.Bind<Room>().ToValue(new TutorialRoom());

            // Resolved here in the constructor, so ILobbyModel must already be resolvable before
            // this context's own mappings are made.
            injectionBinder.GetInstance<ILobbyModel>().SelectedGame = gameTemplate;
        }

        protected override void mapBindings()
        {
            // One SmartFox room proxy over game room variables is shared across the context.
            injectionBinder.Bind<ISfsRoomProxy<GameRoomVariable>>().To<SmartFoxRoomProxy<GameRoomVariable>>().ToSingleton();
            // A single fixed UserItem built from the "dice_default" template is injected wherever
            // a UserItem is requested.
            injectionBinder.Bind<UserItem>().ToValue(new UserItem(-1, 1, false, new ItemTemplate(-1, null, "dice_default", null, ItemType.DICE)));

            // Zero tip delay turns the gameplay tips off (the tutorial's steps highlight the dice);
            // the int.MaxValue threshold below means no level ever reaches it.
            injectionBinder.Bind<float>().ToName(GameplaySettings.TipDelay).ToValue(0f);
            // Named bindings let several float and int settings coexist; each is injected only
            // where its GameplaySettings name is requested.
            injectionBinder.Bind<float>().ToName(GameplaySettings.FarkleExitTime).ToValue(2.5f);
            injectionBinder.Bind<int>().ToName(GameplaySettings.TipLevelThreshold).ToValue(int.MaxValue);

            // One TutorialJackpotGameplayModel instance answers all three interfaces, so code
            // injecting any of them shares the same state.
            injectionBinder.Bind<IGameplayModel>()
                .Bind<IJackpotGameplayModel>()
                .Bind<ITutorialGameplayModel>()
                .To<TutorialJackpotGameplayModel>()
                .ToSingleton();
            injectionBinder.Bind<IScoringProcessor>().To<ScoringProcessor>().ToSingleton();
            injectionBinder.Bind<ScoringContext>().To<ScoringContext>().ToSingleton();

            // JackpotState is the gameplay state, created once for the context.
            injectionBinder.Bind<IGameplayState>().To<JackpotState>().ToSingleton();

            // These triggers are bound without ToSingleton, so each injection creates a new
            // instance.
            injectionBinder.Bind<JackpotFarkleExitTimeTrigger>().To<JackpotFarkleExitTimeTrigger>();
            injectionBinder.Bind<JackpotCollectDiceTrigger>().To<JackpotCollectDiceTrigger>();
            injectionBinder.Bind<JackpotRestoreStateTrigger>().To<JackpotRestoreStateTrigger>();
            injectionBinder.Bind<RollDiceTrigger>().To<RollDiceTrigger>();

            // Named by PlayerType.Me, so this proxy is resolved only where that name is requested.
            injectionBinder.Bind<ISfsUserProxy<GameUserVariable>>().To<SmartFoxUserProxy<GameUserVariable>>().ToName(PlayerType.Me).ToSingleton();

            // Each mediation binding attaches the listed mediator to a view of that type when the
            // view registers with the context.
            mediationBinder.Bind<JackpotEntrance>().ToMediator<JackpotEntranceMediator>();
            mediationBinder.Bind<TableViewPort>().ToMediator<TableMediator>();
            mediationBinder.Bind<SelectedDiceDeckView>().ToMediator<TournamentSelectedDiceDeckMediator>();
            // EnableControls also sets this bar's buttons directly from animator states.
            mediationBinder.Bind<ControlsBar>().ToMediator<TutorialControlsMediator>();
            mediationBinder.Bind<PlayerPanelView>().ToMediator<PlayerPanelMediator>();
            mediationBinder.Bind<JackpotHeaderView>().ToMediator<JackpotHeaderMediator>();
            // ToAbstraction lets GameplayTutorialMediator receive the view typed as a
            // TutorialController.
            mediationBinder.Bind<GameplayTutorial>().ToAbstraction<TutorialController>().ToMediator<GameplayTutorialMediator>();
            mediationBinder.Bind<GameplayPopupContainer>().ToMediator<GameplayPopupContainerMediator>();
            mediationBinder.Bind<JackpotScreenAnimator>().ToMediator<JackpotScreenAnimatorMediator>();
            mediationBinder.Bind<ContextMenuView>().ToMediator<ContextMenuMediator>();
            mediationBinder.Bind<CombinationsPanel>().ToMediator<CombinationsPanelMediator>();
            mediationBinder.Bind<DlAudioMixer>().ToMediator<AudioMixerMediator>();
            mediationBinder.Bind<GameplaySfx>().ToMediator<GameplaySfxMediator>();
            mediationBinder.Bind<InputListener>().ToMediator<InputMediator>();
            mediationBinder.Bind<GameplayHints>().ToMediator<GameplayHintsMediator>();
            
            // Exclusive gameplay signals
            injectionBinder.Bind<GameplaySignal.HighlightScoringDice>().ToValue(new GameplaySignal.HighlightScoringDice());
            // ToValue binds one shared instance per signal, so dispatchers and listeners across
            // the context meet on the same object.
            injectionBinder.Bind<GameplaySignal.AnotherUserWinJackpot>().ToValue(new GameplaySignal.AnotherUserWinJackpot());
            injectionBinder.Bind<GameplaySignal.ClearDiceHighlights>().ToValue(new GameplaySignal.ClearDiceHighlights());
            injectionBinder.Bind<GameplaySignal.DiceAssetsLoaded>().ToValue(new GameplaySignal.DiceAssetsLoaded());

            // InSequence runs each command after the previous one finishes, so the login waits for
            // the connection check.
            commandBinder.Bind<ReconnectGameServerCommand>()
                .InSequence()
                .To<CheckInternetConnectionCommand>()
                .To<LoginClientServiceCommand>();
            // Dispatching StartApplicationCommand runs the internet check first and then
            // StartApplicationCommand itself.
            commandBinder.Bind<StartApplicationCommand>()
                .InSequence()
                .To<CheckInternetConnectionCommand>()
                .To<StartApplicationCommand>();

            injectionBinder.Bind<ICustomizableAssetProvider>().To<CustomizableAssetProvider>().ToSingleton();

        }

        public override void OnRemove()
        {
            base.OnRemove();
            // Undoes the NeverSleep set in the constructor once the context is gone.
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            DlLogger.LogInfo(DlLogger.LogCategory.Main, "Gameplay context closed");
        }
    }
}
