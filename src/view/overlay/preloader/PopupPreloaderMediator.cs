/*
 * Connects the show and hide preloader signals to IngamePreloaderView, so each dispatch of either
 * signal toggles its blur and spinner.
 */
using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.overlay.preloader {
    public class PopupPreloaderMediator : Mediator {
        [Inject]
        public PopupSignal.ShowPreloader ShowPreloader { get; set; }

        [Inject]
        public PopupSignal.HidePreloader HidePreloader { get; set; }

        [Inject]
        public IngamePreloaderView View { get; set; }

        public override void OnRegister() {
            ShowPreloader.AddListener(View.ShowPreloader);
            HidePreloader.AddListener(View.HidePreloader);
        }

        public override void OnRemove() {
            // Detaches the same method groups that OnRegister added, so a removed view no longer
            // reacts to later signals.
            ShowPreloader.RemoveListener(View.ShowPreloader);
            HidePreloader.RemoveListener(View.HidePreloader);
        }
    }

}
