/*
 * Adds head-to-head behaviour to the player panel mediator. When an opponent connects, their user
 * is shown on the panel whose side matches. The inner player panel is switched on only for the
 * side whose turn it is. Base registration runs first, so the rows and the local user are set up
 * before the head-to-head events are subscribed. OnRemove removes both the base handlers and its
 * own.
 */
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.model.h2h.api;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.gameplay.common.components.userpanel;
using com.telrania.dice.legends.view.util;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.gameplay.headtohead.components
{
    public class H2HUserPanelMediator : PlayerPanelMediator
    {
        [Inject]
        public IH2HGameplayModel H2HGameplayModel { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            H2HGameplayModel.CurrentPlayerChanged += OnCurrentPlayerChanged;
            H2HGameplayModel.OpponentConnected += OnOpponentConnected;
        }

        private void OnOpponentConnected(IPlayerModel playerModel)
        {
            if (IsItMe((playerModel)))
            {
                View.SetUser(playerModel.UserModel);
            }
        }

        public override void OnRemove()
        {
            base.OnRemove();
            H2HGameplayModel.CurrentPlayerChanged -= OnCurrentPlayerChanged;
            H2HGameplayModel.OpponentConnected -= OnOpponentConnected;
        }

        private void OnCurrentPlayerChanged(IPlayerModel playerModel)
        {
            // The panel is active when the current player is on this panel's side and inactive
            // otherwise.
            View.PlayerPanel.SetActive(IsItMe(playerModel));
        }
    }
}
