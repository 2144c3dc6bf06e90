/*
 * One fixed slot of the lobby carousel that shows either a game card or a loading spinner. SetView
 * moves a card into the slot and hides the spinner; Clear hides the card and shows the spinner
 * again.
 */
using com.telrania.dice.legends.model.dto;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.lobby.gameselector
{
    public class GameTemplateContainer : View
    {
        [SerializeField] private GameObject _spinner;

        public GameTemplateButton View { get; private set; }

        public void SetView(GameTemplateButton view)
        {
            View = view;
            view.gameObject.SetActive(true);
            view.transform.SetParent(transform, false);
            _spinner.SetActive(false);
        }

        public void Clear()
        {
            if (View != null)
            {
                View.gameObject.SetActive(false);
            }
            _spinner.SetActive(true);
        }
    }
}
