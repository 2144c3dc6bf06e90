/*
 * Groups the overlay's signal types. They hide a popup by string, show one from PopupData, and
 * show or hide the preloader. The classes have no behaviour of their own.
 */
using strange.extensions.context.api;
using strange.extensions.signal.impl;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.view.overlay.popup;
using UnityEngine;
using com.telrania.dice.legends.view.common.widgets;

namespace com.telrania.dice.legends.view.overlay
{
    public class PopupSignal
    {
        public class HidePopup : Signal<string> {}

        public class ShowPopupSignal : Signal<PopupData>{}

        public class ShowPreloader : Signal {}

        public class HidePreloader : Signal {}
    }
}
