/*
 * Turns the blur backdrop and the spinner on or off together, so the two show and hide as one
 * in-game loading indicator.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.overlay.preloader {
  public class IngamePreloaderView : View {

    [SerializeField]
    private GameObject _blur;

    [SerializeField]
    private GameObject _spinner;

    public void ShowPreloader() {
      _blur.SetActive(true);
      _spinner.SetActive(true);
    }

    public void HidePreloader() {
      _blur.SetActive(false);
      _spinner.SetActive(false);
    }
  }
}
