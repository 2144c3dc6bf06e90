/*
 * Configures dependency injection for the jackpot gameplay screen on top of the shared gameplay
 * context. It binds the jackpot models, state, triggers and signal, maps each jackpot view and
 * each shared gameplay view to its mediator, and wires the start, search, buy and leave commands.
 * The mediators in the other jackpot files get their models, signals and dialog layer from these
 * bindings. Because several of them share one instance, the binding scope of a model or signal
 * decides whether events reach their listeners.
 */
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.controller.gameplay.jackpot;
using com.telrania.dice.legends.controller.lobby.jackpot;
using com.telrania.dice.legends.controller.payments;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.model.game.jackpot;
using com.telrania.dice.legends.model.game.jackpot.halloffame;
using com.telrania.dice.legends.model.game.jackpot.livefeed;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.network.impl;
using com.telrania.dice.legends.view.common.collection.api;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.gameplay.components;
using com.telrania.dice.legends.view.gameplay.common.components.deck;
using com.telrania.dice.legends.view.gameplay.common.components.userpanel;
using com.telrania.dice.legends.view.gameplay.jackpot.components;
using com.telrania.dice.legends.view.gameplay.jackpot.halloffame;
using com.telrania.dice.legends.view.gameplay.jackpot.livefeed;
using com.telrania.dice.legends.view.gameplay.jackpot.topplayers;
using com.telrania.dice.legends.view.gameplay.tournament.components;
using com.telrania.dice.legends.view.gameplay.tournament.jackpot.components;
using com.telrania.dice.legends.view.inapps;

namespace com.telrania.dice.legends.view.gameplay.jackpot
{
    public class JackpotContext : GameplayContext
    {
        public JackpotContext(JackpotScreenView view, bool autoMapping)
            : base(view, autoMapping)
        {
            // Binds the screen's serialized dialog layer as the injectable DialogLayerView, which
            // JackpotHallOfFameMediator uses as the parent for the top-100 popup.
            injectionBinder.Bind<DialogLayerView>().ToValue(view.DialogContainer);
        }

        protected override void mapBindings()
        {
            // Shared gameplay bindings are made first, and the jackpot-specific ones are added
            // after them.
            base.mapBindings();

            // Both interfaces map to one JackpotGameplayModel singleton, so mediators that inject
            // IGameplayModel (last winner) and those that inject IJackpotGameplayModel (entrance,
            // header, animator) see the same room-join and jackpot events.
            injectionBinder.Bind<IGameplayModel>().Bind<IJackpotGameplayModel>().To<JackpotGameplayModel>().ToSingleton();
            injectionBinder.Bind<IScrollableListModel<JackpotHallOfFameDto>>().To<JackpotHallOfFameModel>().ToSingleton();
            injectionBinder.Bind<IJackpotLiveFeedModel>().To<JackpotLiveFeedModel>().ToSingleton();
            // The binding named for the local player uses the hidden-variable proxy as a
            // singleton; the unnamed binding further down gives a new plain proxy to each
            // injection.
            injectionBinder.Bind<ISfsUserProxy<GameUserVariable>>().To(typeof(SmartFoxHiddenUserVariableProxy<GameUserVariable>)).ToName(PlayerType.Me).ToSingleton();

            injectionBinder.Bind<float>().ToName(GameplaySettings.FarkleExitTime).ToValue(2.5f);
            injectionBinder.Bind<IGameplayState>().To<JackpotState>().ToSingleton();
            // The triggers are bound to themselves without ToSingleton, so each injection creates
            // a new instance.
            injectionBinder.Bind<JackpotFarkleExitTimeTrigger>().To<JackpotFarkleExitTimeTrigger>();
            injectionBinder.Bind<JackpotCollectDiceTrigger>().To<JackpotCollectDiceTrigger>();
            injectionBinder.Bind<JackpotRestoreStateTrigger>().To<JackpotRestoreStateTrigger>();
            injectionBinder.Bind<ISfsUserProxy<GameUserVariable>>().To<SmartFoxUserProxy<GameUserVariable>>();
            // One signal instance is bound by value so that the dispatch from
            // JackpotScreenAnimatorMediator reaches the listener in JackpotLastWinnerMediator;
            // separate instances would not connect the two.
            injectionBinder.Bind<GameplaySignal.AnotherUserWinJackpot>().ToValue(new GameplaySignal.AnotherUserWinJackpot());

            mediationBinder.Bind<JackpotScreenAnimator>().ToMediator<JackpotScreenAnimatorMediator>();
            mediationBinder.Bind<JackpotEntrance>().ToMediator<JackpotEntranceMediator>();
            mediationBinder.Bind<JackpotAnotherPlayerWin>().ToMediator<JackpotAnotherPlayerWinMediator>();

            mediationBinder.Bind<TableViewPort>().ToMediator<TableMediator>();
            // On this screen the selected dice deck uses the tournament deck mediator.
            mediationBinder.Bind<SelectedDiceDeckView>().ToMediator<TournamentSelectedDiceDeckMediator>();
            mediationBinder.Bind<ControlsBar>().ToMediator<ControlsMediator>();
            mediationBinder.Bind<PlayerPanelView>().ToMediator<PlayerPanelMediator>();

            mediationBinder.Bind<JackpotLiveFeedView>().ToMediator<JackpotLiveFeedMediator>();
            mediationBinder.Bind<JackpotHeaderView>().ToMediator<JackpotHeaderMediator>();
            mediationBinder.Bind<JackpotLastWinner>().ToMediator<JackpotLastWinnerMediator>();
            mediationBinder.Bind<JackpotHallOfFameView>().ToMediator<JackpotHallOfFameMediator>();
            mediationBinder.Bind<JackpotTopPlayersScrollableListView>().ToMediator<JackpotTopPlayersScrollableListMediator>();
            mediationBinder.Bind<JackpotTopPlayersView>().ToMediator<JackpotTopPlayersMediator>();
            mediationBinder.Bind<JackpotChallengeView>().ToMediator<JackpotChallengeMediator>();

            // Once removes this binding after its first run, so the start command runs from it a
            // single time.
            commandBinder.Bind<StartGameCommand>().To<StartGameCommand>().Once();
            // Leaving runs three commands in order: the leave dialog, leaving the game, then
            // returning to the lobby; InSequence starts each one only after the previous one
            // finishes.
            commandBinder.Bind<ExitToLobbyCommand>().
                To<ShowLeaveGameDialogCommand>().
                To<LeaveGameCommand>().
                To<ExitToLobbyCommand>().
                InSequence();
            commandBinder.Bind<StartGameWithCheckCoins>().To<StartGameWithCheckCoins>();
            commandBinder.Bind<SearchJackpotGameCommand>().To<SearchJackpotGameCommand>();
            commandBinder.Bind<BuyCostItemCommand>().To<BuyCostItemCommand>();
        }
    }
}
