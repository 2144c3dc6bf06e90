/*
 * Dependency-injection context for the tournament lobby scene: it binds the popup asset registry
 * and a single tournament lobby model, pairs the scene's views with their mediators, and maps
 * commands. Starting the context fetches round templates once. SetTournamentTemplate later passes
 * round templates to the bound model, so it relies on mapBindings having run.
 */
using System.Collections.Generic;
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.controller.lobby;
using com.telrania.dice.legends.controller.lobby.tournament;
using com.telrania.dice.legends.controller.payments;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.tournament;
using com.telrania.dice.legends.view.tournament.components;
using com.telrania.dice.legends.view.common;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.api;

namespace com.telrania.dice.legends.view.lobby.tournament
{
    public class TournamentLobbyContext : MVCSContext
    {
        private readonly IAssetRegistry _popupAssetRegistry;

        public TournamentLobbyContext(TournamentLobby view, bool autoMapping)
            : base(view, autoMapping)
        {
            // Kept from the view at construction; mapBindings reads the registry again from the
            // context view's TournamentLobby component.
            _popupAssetRegistry = view.PopupAssetRegistry;
        }

        public void SetTournamentTemplate(GameTemplate template, IEnumerable<RoundTemplate> roundTemplates)
        {
            // Reads the model bound in mapBindings; ToValue makes it the one instance every
            // injection shares.
            var bindingModel = injectionBinder.GetBinding<ITournamentLobbyModel>();
            var model = (ITournamentLobbyModel)bindingModel.value;
            model.SetRoundTemplates(roundTemplates);
        }

        #region Implementation of MVCSContext

        protected override void mapBindings()
        {
            injectionBinder.Bind<IAssetRegistry>().ToValue(((UnityEngine.GameObject)contextView).GetComponent<TournamentLobby>().PopupAssetRegistry);
            injectionBinder.Bind<ITournamentLobbyModel>().ToValue(new TournamentLobbyModel());

            mediationBinder.Bind<NavigationBarView>().To<NavigationBarMediator>();
            mediationBinder.Bind<HallOfFameView>().To<HallOfFameMediator>();
            mediationBinder.Bind<ContextMenuView>().ToMediator<ContextMenuMediator>();            
            mediationBinder.Bind<RoundSelectionBar>().To<RoundSelectionBarMediator>();
            mediationBinder.Bind<InputListener>().To<InputMediator>();

            // SearchTournamentCommand runs as a sequence.
            commandBinder.Bind<SearchTournamentCommand>().InSequence().To<SearchTournamentCommand>();
            // Once unbinds these after their first dispatch, so round templates are fetched only
            // at context start and exit runs a single time, while BuyCostItemCommand stays bound
            // for every purchase.
            commandBinder.Bind(ContextEvent.START).To<GetRoundTemplatesCommand>().Once();            
            commandBinder.Bind<ExitToLobbyCommand>().To<ExitToLobbyCommand>().Once();
            commandBinder.Bind<BuyCostItemCommand>().To<BuyCostItemCommand>();
        }
        #endregion
    }
}
