/*
 * Holds the in-app messages still waiting to be shown, together with the ids of those already
 * collected. Adding filters out viewed ids and ids already pending. Collecting moves a message
 * from pending to viewed, and the next message is the first one still pending, or null when none
 * is left. Clear forgets both lists, so messages seen earlier can be added again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.inapps.api;
using com.telrania.dice.legends.service.inapps.dto;
using com.telrania.dice.legends.util;

namespace com.telrania.dice.legends.model.inapps
{
  public class InappsModel : IInappsModel
  {
    private readonly List<InappMessageDto> _messages = new List<InappMessageDto>();
    private readonly List<int> _viewedMessages = new List<int>();

    public event Action MessagesReceived;

    public IEnumerable<InappMessageDto> Messages
    {
      get { return _messages; }
    }

    public IEnumerable<int> ViewedMessages
    {
      get { return _viewedMessages; }
    }

    public void AddMessages(IEnumerable<InappMessageDto> messages)
    {
      // With 3 viewed and [5] pending, adding [3, 5, 7] leaves [5, 7].
      foreach (var message in messages)
        if (!_viewedMessages.Contains(message.MessageId) && _messages.All(m => m.MessageId != message.MessageId))
          _messages.Add(message);
      DlLogger.LogInfo(DlLogger.LogCategory.Inapps, string.Format("InappsModel.AddMessages: {0}, {1}",
        _messages.Count,
        _messages.Aggregate("Messages: ", (c, m) => c + ", " + m.MessageId)));
      // Raised after every call, even when nothing new was added.
      if (MessagesReceived != null)
        MessagesReceived();
    }

    public void CollectMessage(InappMessageDto message)
    {
      DlLogger.LogInfo(DlLogger.LogCategory.Inapps, string.Format("InappsModel.CollectMessage: {0}", message.MessageName));
      // Removal uses the list's equality for the message object, but its id is recorded as viewed
      // even if it was not found.
      _messages.Remove(message);
      _viewedMessages.Add(message.MessageId);
    }

    public InappMessageDto GetNextMessage()
    {
      DlLogger.LogInfo(DlLogger.LogCategory.Inapps, "InappsModel.GetNextMessage");
      return Messages.FirstOrDefault();
    }

    public void Clear()
    {
      DlLogger.LogInfo(DlLogger.LogCategory.Inapps, "InappsModel.Clear");
      _messages.Clear();
      _viewedMessages.Clear();
    }
  }
}
