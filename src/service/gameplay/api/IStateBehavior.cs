/*
 * Enter and exit hooks, both parameterless and with no return value.
 */
namespace com.telrania.dice.legends.service.gameplay.api
{
    public interface IStateBehavior
    {
        void OnEnter();
        void OnExit();
    }
}
