/*
 * Picks the action to run for a given in-app message.
 */
using com.telrania.dice.legends.service.inapps.dto;

namespace com.telrania.dice.legends.service.inapps.inappactions
{
    public interface IInappActionsFactory
    {
        IInappAction GetActionForMessage(InappMessageDto message);
    }
}
