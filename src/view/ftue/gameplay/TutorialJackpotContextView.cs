/*
 * Scene component holding the tutorial jackpot's settings: goal score, round count, jackpot and
 * dice asset. On Awake it creates the TutorialJackpotContext from them.
 */
namespace com.telrania.dice.legends.view.ftue.gameplay
{
    using strange.extensions.context.api;
    using UnityEngine;
    using com.telrania.dice.legends.view.gameplay.common;
    using Assets.Scripts.view.gameplay.common;

    public class TutorialJackpotContextView : GameplayContextView
    {
        [SerializeField] private int _goalScore;
        [SerializeField] private int _roundCount;
        [SerializeField] private double _jackpot;
        [SerializeField] private GameplayDiceAsset _diceAsset;

        public int GoalScore
        {
            get { return _goalScore; }
        }

        public int RoundCount
        {
            get { return _roundCount; }
        }

        public double Jackpot
        {
            get { return _jackpot; }
        }

        public GameplayDiceAsset DiceAsset
        {
            get { return _diceAsset; }
        }

        public void Awake()
        {
            // The context's constructor reads this view's serialized values, and Start then runs
            // the context's mappings and launch.
            context = new TutorialJackpotContext(this, true);
            context.Start();
        }
    }
}
