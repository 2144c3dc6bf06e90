/*
 * Plays the jackpot screen's animations by setting Animator triggers whose names are set in the
 * inspector. JackpotScreenAnimatorMediator calls these on room, jackpot and game-end events.
 */
using com.telrania.dice.legends.view.gameplay.common;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.jackpot
{
    public class JackpotScreenAnimator : GameplayScreenAnimator
    {
        [SerializeField]
        private string _anotherPlayerWinTrigger;

        [SerializeField]
        private string _jackpotUpdatedTrigger;

        [SerializeField]
        private string _tintScreenTrigger;

        public void FireAnotherPlayerWin()
        {
            Animator.SetTrigger(_anotherPlayerWinTrigger);
        }

        /// <summary>
        /// The amount is not read; the parameter lets this method subscribe directly to the model's
        /// JackpotChanged event.
        /// </summary>
        public void FireJackpotUpdated(double jackpot)
        {
            Animator.SetTrigger(_jackpotUpdatedTrigger);
        }

        public void TintScreen()
        {
            Animator.SetTrigger(_tintScreenTrigger);
        }
    }
}
