/*
 * Drives the in-game navigation bar. A lobby click dispatches ExitToLobbyCommand. The lobby button
 * is disabled while the gameplay state machine is in Entrance and enabled again when it leaves
 * that state.
 */
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.model.game.api;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.common.components
{
    public class IngameNavigationBarMediator : EventMediator
    {
        [Inject]
        public NavigationBarView View { get; set; }

        [Inject]
        public IGameplayState GameplayState { get; set; }

        public override void OnRegister()
        {
            View.LobbyClick += ShowDialog;

            // The button is only touched on Entrance transitions, so until the first one it keeps
            // whatever state the view starts with.
            GameplayState.Configure(State.Entrance)
                .OnEntry(() => { View.SetLobbyButtonEnabled(false); })
                .OnExit(() => { View.SetLobbyButtonEnabled(true); });
        }

        private void ShowDialog()
        {
            dispatcher.Dispatch(typeof(ExitToLobbyCommand));
        }
    }
}
