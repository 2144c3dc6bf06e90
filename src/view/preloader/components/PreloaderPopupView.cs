using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.preloader.components
{
    /// <summary>
    /// The loading screen shown while the game starts and preloads a scene: a progress label, and
    /// a message panel that replaces it when the start-up can't go on.
    /// </summary>
    public class PreloaderPopupView : View
    {
        [SerializeField] private GameObject _progressPanel;

        [SerializeField] private Text _progressText;

        [SerializeField] private GameObject _messagePanel;

        [SerializeField] private Text _messageText;

        public void ShowProgress()
        {
            _messagePanel.SetActive(false);
            _progressPanel.SetActive(true);
        }

        public void HideProgress()
        {
            _progressPanel.SetActive(false);
        }

        /// <summary>
        /// progress runs from 0 to 1 and is shown in whole percent.
        /// </summary>
        public void SetProgress(float progress)
        {
            _progressText.text = string.Format("{0}%", Mathf.RoundToInt(Mathf.Clamp01(progress) * 100f));
        }

        /// <summary>
        /// The message stays until the progress is shown again.
        /// </summary>
        public void ShowMessage(string message)
        {
            _progressPanel.SetActive(false);
            _messageText.text = message;
            _messagePanel.SetActive(true);
        }
    }
}
