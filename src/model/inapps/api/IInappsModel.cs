/*
 * Exposes in-app messages alongside the integer ids of viewed messages. It has calls to add a
 * batch, collect a single message, fetch the next one and clear, plus a parameterless event for
 * received messages.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.service.inapps.dto;

namespace com.telrania.dice.legends.model.inapps.api
{
    public interface IInappsModel
    {
        event Action MessagesReceived;

        IEnumerable<InappMessageDto> Messages { get; }
        /// <summary>
        /// Viewed messages are tracked as integers, not as message objects.
        /// </summary>
        IEnumerable<int> ViewedMessages { get; }

        void AddMessages(IEnumerable<InappMessageDto> messages);
        void CollectMessage(InappMessageDto message);
        InappMessageDto GetNextMessage();
        void Clear();
    }
}
