/*
 * Lists the user states of a gifts view, Sa, NoPermissions, General and Loading. Also declares a
 * contract that activates or deactivates the view, switches its state and sets a daily limit.
 */
namespace com.telrania.dice.legends.view.gifts
{
    public enum GiftUserState
    {
        Sa,
        NoPermissions,
        General,
        Loading
    }

    public interface IGiftsState
    {
        bool IsActive { get; }
        bool IsListLoading { get; }
        GiftUserState UserState { get; }

        void Activate();

        void Deactivate();

        void SetState(GiftUserState userState);

        void SetLimit(long dailyLimit);
    }
}
