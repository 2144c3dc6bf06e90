/*
 * Turns the Escape key into the exit-to-lobby command. The handler is registered with the injected
 * InputListener when the mediator registers, and is removed when it is removed.
 */
using UnityEngine;
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.view.common.components;

namespace com.telrania.dice.legends.view.gameplay.common {
    public class InputMediator : strange.extensions.mediation.impl.EventMediator {
        [Inject]
        public InputListener View { get; set; }

        public override void OnRegister() {
            View.RegisterHandler(KeyCode.Escape, OnButtonBack);
        }

        /// <summary>
        /// Passes the same method group used in OnRegister, so this removes the handler that was
        /// added there.
        /// </summary>
        public override void OnRemove() {
            View.RemoveHandler(KeyCode.Escape, OnButtonBack);
        }

        private void OnButtonBack() {
            dispatcher.Dispatch(typeof(ExitToLobbyCommand));
        }
    }
}
