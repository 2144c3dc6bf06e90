/*
 * Configures dependency injection for the head-to-head game screen, on top of the shared gameplay
 * bindings. It maps services, state and models to implementations, attaches mediators to the
 * screen's view components, and binds commands. Several interfaces are bound under more than one
 * key or name. This means a single instance is shared across keys, or two instances of one type
 * exist side by side.
 */
using com.telrania.dice.legends.Assets.Scripts.model.game.h2h;
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.controller.gameplay.jackpot;
using com.telrania.dice.legends.controller.payments;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.model.game.h2h;
using com.telrania.dice.legends.model.game.h2h.impl;
using com.telrania.dice.legends.model.h2h.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.network.impl;
using com.telrania.dice.legends.service.searchgame;
using com.telrania.dice.legends.service.searchgame.api;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.gameplay.common.components.deck;
using com.telrania.dice.legends.view.gameplay.common.components.userpanel;
using com.telrania.dice.legends.view.gameplay.components;
using com.telrania.dice.legends.view.gameplay.headtohead.components;

namespace com.telrania.dice.legends.view.gameplay.headtohead
{
    public class H2HContext : GameplayContext
    {
        public H2HContext(GameplayContextView view, bool autoMapping):base(view, autoMapping)
        {
        }

        protected override void mapBindings()
        {
            // The shared gameplay mapping runs first, so the head-to-head bindings below are added
            // on top of it.
            base.mapBindings();

            injectionBinder.Bind<IMatchmakingService>().To<H2HMatchmakingService>().ToSingleton();
            
            // One HeadToHeadState singleton answers requests for both IGameplayState and
            // HeadToHeadState, so both keys resolve to the same object.
            injectionBinder.Bind<IGameplayState>()
                .Bind<HeadToHeadState>()
                .To<HeadToHeadState>()
                .ToSingleton();

            // Without ToSingleton, each injection of a trigger gets a fresh instance.
            injectionBinder.Bind<HeadToHeadStartGameTrigger>().To<HeadToHeadStartGameTrigger>();

            injectionBinder.Bind<HeadToHeadRestoreStateTrigger>().To<HeadToHeadRestoreStateTrigger>();

            // Two separate user proxy singletons share one interface and are told apart only by
            // name, so consumers must inject with PlayerType.Me or PlayerType.Opponent to get the
            // right player.
            injectionBinder.Bind(typeof(ISfsUserProxy<GameUserVariable>))
                .To(typeof(SmartFoxUserProxy<GameUserVariable>)).ToName(PlayerType.Me).ToSingleton();

            injectionBinder.Bind(typeof(ISfsUserProxy<GameUserVariable>))
                .To(typeof(SmartFoxUserProxy<GameUserVariable>)).ToName(PlayerType.Opponent).ToSingleton();

            injectionBinder.Bind<IGameplayModel>()
                .Bind<IH2HGameplayModel>().To<HeadToHeadModel>().ToSingleton();

            // Each view type below gets its mediator created and attached when an instance of that
            // view is registered.
            mediationBinder.Bind<GameplayScreenAnimator>().ToMediator<H2HScreenAnimatorMediator>();

            mediationBinder.Bind<H2HEntrance>().ToMediator<H2HEntranceMediator>();
            
            mediationBinder.Bind<TableViewPort>().ToMediator<TableMediator>();

            mediationBinder.Bind<SelectedDiceDeckView>().ToMediator<H2HSelectedDiceDeckMediator>();

            mediationBinder.Bind<PlayerPanelView>().ToMediator<H2HUserPanelMediator>();

            mediationBinder.Bind<H2HIngameDescriptionView>().ToMediator<H2HIngameDescriptionMediator>();

            mediationBinder.Bind<ControlsBar>().ToMediator<ControlsMediator>();

            // Once removes this binding after its first firing, so further StartGameCommand
            // signals in this context do nothing.
            commandBinder.Bind<StartGameCommand>().To<StartGameCommand>().Once();

            // The exit signal runs the leave dialog, the leave request and the lobby exit one
            // after another in this order, instead of all at once.
            commandBinder.Bind<ExitToLobbyCommand>()
                .To<ShowLeaveGameDialogCommand>()
                .To<LeaveGameCommand>()
                .To<ExitToLobbyCommand>()
                .InSequence();

            // Unlike StartGameCommand, these stay bound and run every time they fire.
            commandBinder.Bind<StartGameWithCheckCoins>().To<StartGameWithCheckCoins>();
            commandBinder.Bind<BuyCostItemCommand>().To<BuyCostItemCommand>();
        }
    }
}
