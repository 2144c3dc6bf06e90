/*
 * Loads the in-app message list, collects a message by integer id with a submit flag, and exposes
 * a parameterless ShowNext event.
 */
using System;

namespace com.telrania.dice.legends.service.inapps.api
{
    public interface IInappsService
    {
        event Action ShowNext;

        void LoadList();
        void CollectMessage(int messageId, bool submit);
    }
}
