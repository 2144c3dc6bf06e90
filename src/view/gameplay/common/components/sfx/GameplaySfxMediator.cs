/*
 * Turns gameplay model events and state changes into sound cues on GameplaySfx. Selecting or
 * deselecting a die plays a click. A change in scoring combinations plays the bonus-round sound
 * when a bonus round is available. A new set of round dice plays a shake sized to the dice count.
 * On entering Turn, the player-turn sound plays when a roll is possible.
 */
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.view.gameplay.common.components.sfx;
using strange.extensions.mediation.impl;
using System;
using System.Linq;

namespace com.telrania.dice.legends.view.gameplay.common.components.sfx
{
    public class GameplaySfxMediator : EventMediator
    {
        [Inject]
        public IGameplayModel GameplayModel { get; set; }

        [Inject]
        public IGameplayState GameplayState { get; set; }

        [Inject]
        public GameplaySfx View { get; set; }

        public override void OnRegister()
        {
            GameplayModel.DieSelected += OnDieClick;
            GameplayModel.DieDeselected += OnDieClick;
            GameplayModel.ScoringCombinationsChanged += OnCombinationsChanged;
            GameplayModel.RoundDiceChanged += OnDiceChanged;

            // The entry check means the cue plays only when GameplayModel.CanRoll() is true on
            // entering Turn.
            GameplayState.Configure(State.Turn)
                .OnEntry(() => { if (GameplayModel.CanRoll()) View.PlaySound(GameplaySound.PlayerTurn); });
        }

        public override void OnRemove()
        {
            GameplayModel.DieSelected -= OnDieClick;
            GameplayModel.DieDeselected -= OnDieClick;
            GameplayModel.ScoringCombinationsChanged -= OnCombinationsChanged;
            GameplayModel.RoundDiceChanged -= OnDiceChanged;
        }

        private void OnDieClick(int faceValue)
        {
            View.PlaySound(GameplaySound.DiceClick);
        }

        private void OnCombinationsChanged()
        {
            if (GameplayModel.IsBonusRoundAvailable())
                View.PlaySound(GameplaySound.BonusRound);
        }

        private void OnDiceChanged()
        {
            // An empty dice set, for example after the model is cleared, plays nothing.
            if (!GameplayModel.RoundDice.Any()) return;

            // Counts map to three shake sizes: 1 or 2 dice play ShakeOneDice, 3 or 4 play
            // ShakeThreeDice, and 5 or more fall to ShakeSixDice.
            switch (GameplayModel.RoundDice.Count())
            {
                case 1:
                case 2:
                    View.PlaySound(GameplaySound.ShakeOneDice);
                    break;
                case 3:
                case 4:
                    View.PlaySound(GameplaySound.ShakeThreeDice);
                    break;
                default:
                    View.PlaySound(GameplaySound.ShakeSixDice);
                    break;
            }
        }
    }
}
