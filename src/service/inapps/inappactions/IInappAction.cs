/*
 * Runs an action on a payload string and reports a bool to a completion callback.
 */
using System;

namespace com.telrania.dice.legends.service.inapps.inappactions
{
    public interface IInappAction
    {
        void Execute(Action<bool> completeCallback, string payload);
    }
}
