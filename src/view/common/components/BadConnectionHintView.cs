using System.Collections;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.common.components
{
    /// <summary>
    /// Hint that the connection to the game server is slow; each Show keeps it visible for the
    /// show time from then on.
    /// </summary>
    public class BadConnectionHintView : View
    {
        [SerializeField]
        private GameObject _hint;

        [SerializeField]
        private float _showTime = 5f;

        private Coroutine _hideRoutine;

        protected override void Awake()
        {
            base.Awake();
            _hint.SetActive(false);
        }

        public void Show()
        {
            _hint.SetActive(true);
            if (_hideRoutine != null)
                StopCoroutine(_hideRoutine);
            _hideRoutine = StartCoroutine(HideLater());
        }

        private IEnumerator HideLater()
        {
            yield return new WaitForSeconds(_showTime);
            _hint.SetActive(false);
            _hideRoutine = null;
        }
    }
}
