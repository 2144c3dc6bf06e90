using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.common.components {
    /// <summary>
    /// Scene view that watches keys and calls the handlers registered for a key when it is
    /// pressed, e.g. Escape (the Android back button) for the mediators of each screen.
    /// </summary>
    public class InputListener : View {
        private readonly IDictionary<KeyCode, Action> _handlers = new Dictionary<KeyCode, Action>();

        public void RegisterHandler(KeyCode key, Action handler) {
            Action current;
            _handlers.TryGetValue(key, out current);
            _handlers[key] = current + handler;
        }

        public void RemoveHandler(KeyCode key, Action handler) {
            Action current;
            if (!_handlers.TryGetValue(key, out current)) return;

            current -= handler;
            if (current == null)
                _handlers.Remove(key);
            else
                _handlers[key] = current;
        }

        private void Update() {
            // A copy, since a handler may register or remove handlers.
            foreach (var pair in _handlers.ToList()) {
                if (Input.GetKeyDown(pair.Key))
                    pair.Value();
            }
        }
    }
}
