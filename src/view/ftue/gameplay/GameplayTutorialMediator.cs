/*
 * Extends the base mediator's checkpoint and completion handling. On registration it also
 * subscribes to the tutorial's dice highlight requests and starts the tutorial at once; on removal
 * it unsubscribes. Highlight requests arrive as table indices and leave as the matching dice
 * views.
 */
namespace com.telrania.dice.legends.view.ftue.gameplay
{
    using System.Linq;
    using com.telrania.dice.legends.model.game.tutorial;
    using com.telrania.dice.legends.view.gameplay.common;
    using com.telrania.dice.legends.view.gameplay.components;

    /// <summary>
    /// Runs the gameplay tutorial: starts it once mediated, rolls the dice its steps give and turns
    /// its highlight requests into the gameplay highlight signal.
    /// </summary>
    public class GameplayTutorialMediator : TutorialControllerMediator
    {
        [Inject]
        public ITutorialGameplayModel TutorialGameplayModel { get; set; }

        [Inject]
        public TableView TableView { get; set; }

        [Inject]
        public GameplaySignal.HighlightScoringDice HighlightScoringDice { get; set; }

        public GameplayTutorial GameplayTutorial
        {
            // The cast throws unless the injected controller is a GameplayTutorial.
            get { return (GameplayTutorial) View; }
        }

        public override void OnRegister()
        {
            base.OnRegister();

            GameplayTutorial.TableDiceHighlightRequested += OnTableDiceHighlightRequested;
            // The tutorial starts only after the subscriptions are made, so requests from its
            // first step are already heard.
            View.StartTutorial();
        }

        public override void OnRemove()
        {
            base.OnRemove();

            GameplayTutorial.TableDiceHighlightRequested -= OnTableDiceHighlightRequested;
        }

        public void Roll(int[] dice)
        {
            TutorialGameplayModel.RollDice(dice);
        }

        private void OnTableDiceHighlightRequested(int[] dice, float delay)
        {
            var tableDice = TableView.GetDice().ToList();
            // Indices outside the table are dropped rather than throwing: with five dice on the
            // table, {0, 4, 7} highlights dice 0 and 4.
            HighlightScoringDice.Dispatch(dice.Where(i => i >= 0 && i < tableDice.Count).Select(i => tableDice[i]).ToList(), delay);
        }
    }
}
