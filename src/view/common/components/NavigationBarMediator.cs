using com.telrania.dice.legends.controller.gameplay;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.common.components
{
    /// <summary>
    /// Leaves for the lobby when the bar's lobby button is clicked; the context binds what
    /// ExitToLobbyCommand does.
    /// </summary>
    public class NavigationBarMediator : EventMediator
    {
        [Inject]
        public NavigationBarView View { get; set; }

        public override void OnRegister()
        {
            View.LobbyClick += OnLobbyClick;
        }

        public override void OnRemove()
        {
            View.LobbyClick -= OnLobbyClick;
        }

        private void OnLobbyClick()
        {
            dispatcher.Dispatch(typeof(ExitToLobbyCommand));
        }
    }
}
