using com.telrania.dice.legends.model.game.api;

namespace com.telrania.dice.legends.model.game.common
{
    public class RollDiceTrigger
    {
        [Inject]
        public IGameplayModel GameplayModel { set; get; }

        /// <summary>
        /// A roll that scores nothing goes to Farkle instead of back to the turn.
        /// </summary>
        public State GetDestinationState()
        {
            return GameplayModel.IsFarkle() ? State.Farkle : State.Turn;
        }
    }
}
