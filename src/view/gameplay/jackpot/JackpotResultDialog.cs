/*
 * Result dialog for a jackpot game. It plays its content intro, then fills the right sidebar with
 * either a challenge progress panel or a live feed. When hidden, it forces its child tweens to
 * finish and resets the content animation.
 */
using com.telrania.dice.legends.view.gameplay.common;
using UnityEngine;
using System.Linq;
using com.telrania.dice.legends.view.common.tween;

namespace com.telrania.dice.legends.view.gameplay.jackpot
{
    public class JackpotResultDialog : GameplayResultDialog
    {
        [SerializeField]
        private Animator _contentAnimator;

        [SerializeField]
        private GameObject _liveFeedPrefab;

        [SerializeField]
        private GameObject _diceChallengePrefab;

        [SerializeField]
        private Transform _sidebarRight;
               
        [SerializeField]
        private string _setupTrigger = "Setup";

        [SerializeField]
        private string _resetTrigger = "Reset";

        public override void Setup(Settings args)
        {
            base.Setup(args);
            // The setup trigger plays the content intro; the reset trigger in HideWithAnimation
            // sends it back.
            _contentAnimator.SetTrigger(_setupTrigger);

            var items = args.GameResult.GameTemplate.Items;
            // Null and empty item lists are treated the same. With items, the challenge panel is
            // shown; otherwise the live feed appears if its prefab is set, and with no prefab the
            // sidebar stays empty.
            if (items != null && items.Any())
            {
                var view = Instantiate(_diceChallengePrefab, _sidebarRight, false).GetComponent<JackpotChallengeView>();
                view.ChallengeProgress = args.GameResult.ChallengeProgress;
            }
            else if (_liveFeedPrefab != null)
            {
                Instantiate(_liveFeedPrefab, _sidebarRight, false);
            }
        }

        public override void HideWithAnimation()
        {
            base.HideWithAnimation();
            // Every child tween jumps to its end before the reset trigger, so none is left running
            // while the content resets.
            var tweens = GetComponentsInChildren<Tween>();
            foreach (var t in tweens) 
            {
				t.Complete();    
            }
            _contentAnimator.SetTrigger(_resetTrigger);
        }
    }
}
