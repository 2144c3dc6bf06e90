/*
 * Presents the table view and reports taps on it. Each release of mouse button 0 raises OnTouch
 * with the screen position while input is enabled. It also shows and hides the bonus-round
 * animation and can add a tips overlay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.gameplay.components
{
    [RequireComponent(typeof(RawImage))]
    public class TableViewPort : View
    {
        [SerializeField]
        private GameObject _tipsManagerPrefab;
        [SerializeField]
        private Animation _bonusRoundAnimation;

        public event Action<Vector2> OnTouch;

        private bool _inputEnabled = true;


        public void Update()
        {
            // Fires on release rather than on press, and nothing is raised while
            // ToggleInput(false) is in effect.
            if (!_inputEnabled || !Input.GetMouseButtonUp(0))
                return;

            if (OnTouch != null)
                OnTouch(Input.mousePosition);
        }

        public void ToggleInput(bool isActive)
        {
            _inputEnabled = isActive;
        }

        public void ShowBonusRoundAnimation()
        {
            _bonusRoundAnimation.gameObject.SetActive(true);
            // Rewind makes the animation replay from its start even if it is already running.
            _bonusRoundAnimation.Rewind();
            _bonusRoundAnimation.Play();
        }

        public void HideBonusRoundAnimation()
        {
            _bonusRoundAnimation.gameObject.SetActive(false);
        }

        public void EnableTips()
        {
            var tips = Instantiate(_tipsManagerPrefab);
            tips.transform.SetParent(transform, false);
            // The sibling index placed on the tips object is taken from the viewport's own index
            // plus one.
            tips.transform.SetSiblingIndex(transform.GetSiblingIndex() + 1);
        }

    }
}
