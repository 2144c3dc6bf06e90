/*
 * Challenge condition that advances one step each time the local user wins a game played from the
 * given template.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.view.gameplay.common;

namespace com.telrania.dice.legends.model.challenge.condition
{
    public class FinishGameHandler : ChallengeConditionHandler
    {
        private readonly GameTemplate _gameTemplate;

        [Inject]
        public GameplaySignal.GameFinished GameFinished { get; set; }

        public FinishGameHandler(int progress, int goal, GameTemplate gameTemplate)
            : base(progress, goal)
        {
            _gameTemplate = gameTemplate;
        }

        /// <summary>
        /// A condition already at its goal never subscribes. The GoalAchieved handler removes the
        /// signal listener, and it runs before the base class clears its events.
        /// </summary>
        [PostConstruct]
        public void ObserveSignal()
        {
            if (Progress == Goal)
            {
                return;
            }

            GameFinished.AddListener(HandleGameFinish);
            GoalAchieved += () => GameFinished.RemoveListener(HandleGameFinish);
        }

        private void HandleGameFinish(IGameResult gameResult)
        {
            // object.Equals accepts null on either side and otherwise uses GameTemplate's own
            // Equals.
            if(!object.Equals(_gameTemplate, gameResult.GameTemplate))
            {
                return;
            }

            // A game without a winner counts for nothing.
            if (gameResult.Winner == null)
            {
                return;
            }

            if (gameResult.Winner.User.IsItMe)
            {
                IncrementProgress();
            }
        }
    }
}
