using Stateless;

namespace com.telrania.dice.legends.model.game.api
{
    /// <summary>
    /// State machine of one game; Update adds frame time so timed exits can fire.
    /// </summary>
    public interface IGameplayState
    {
        StateMachine<State, Trigger>.StateConfiguration Configure(State state);
        void Fire(Trigger trigger);
        bool CanFire(Trigger trigger);
        bool IsInState(State state);
        void Update(float deltaTime);
        void Dispose();
    }
}
