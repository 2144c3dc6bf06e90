/*
 * Configures dependency injection for a tournament game: it builds on the shared gameplay
 * bindings, then registers tournament models and state, attaches mediators to table and tournament
 * views, and maps commands. The IoC framework calls mapBindings while the context starts up.
 */
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.controller.gameplay.jackpot;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.model.game.tournament;
using com.telrania.dice.legends.model.tournament.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.network.impl;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.gameplay.common.components.deck;
using com.telrania.dice.legends.view.gameplay.common.components.userpanel;
using com.telrania.dice.legends.view.gameplay.components;
using com.telrania.dice.legends.view.gameplay.tournament.round.components;
using com.telrania.dice.legends.view.gameplay.tournament.components;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace com.telrania.dice.legends.view.gameplay.tournament
{
    public class TournamentContext : GameplayContext
    {
        public TournamentContext(GameplayContextView view, bool autoMapping)
            : base(view, autoMapping)
        {
        }

        protected override void mapBindings()
        {
            // The base bindings must be mapped first so the tournament bindings below can add to
            // them or replace them.
            base.mapBindings();

            injectionBinder.Bind<ISfsUserProxy<GameUserVariable>>().To<SmartFoxUserProxy<GameUserVariable>>();
            // The unnamed binding above hands out a new proxy per injection, while this named
            // binding shares one proxy for the local player.
            injectionBinder.Bind<ISfsUserProxy<GameUserVariable>>().To<SmartFoxUserProxy<GameUserVariable>>().ToName(PlayerType.Me).ToSingleton();
            // Both model interfaces resolve to the same single instance, so tournament code and
            // generic gameplay code see the same data.
            injectionBinder.Bind<IGameplayModel>().Bind<ITournamentGameplayModel>().To<TournamentGameplayModel>().ToSingleton();
            injectionBinder.Bind<IGameplayState>().To<TournamentState>().ToSingleton();
            mediationBinder.Bind<TableViewPort>().ToMediator<TableMediator>();
            mediationBinder.Bind<SelectedDiceDeckView>().ToMediator<TournamentSelectedDiceDeckMediator>();
            mediationBinder.Bind<ControlsBar>().ToMediator<ControlsMediator>();
            mediationBinder.Bind<PlayerPanelView>().ToMediator<PlayerPanelMediator>();
            mediationBinder.Bind<Header>().ToMediator<HeaderMediator>();
            mediationBinder.Bind<TournamentBar>().ToMediator<TournamentBarMediator>();

            // Once removes the binding after its first firing, so later start signals do nothing.
            commandBinder.Bind<StartGameCommand>().To<StartGameCommand>().Once();
            // InSequence runs these commands one after another in this order, and a failing
            // command cancels the rest, so declining the leave dialog can stop the exit.
            commandBinder.Bind<ExitToLobbyCommand>()
                .To<ShowLeaveGameDialogCommand>()
                .To<LeaveGameCommand>()
                .To<ExitToLobbyCommand>()
                .InSequence();
            commandBinder.Bind<StartGameWithCheckCoins>().To<StartGameWithCheckCoins>();
        }
    }
}
