/*
 * Exposes queued notification objects and an event naming the received type. HandleNotification
 * takes a handler, a notification type and a flag to remove handled items.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.service.notification.api
{
    public interface INotificationService
    {
        event Action<Type> NotificationReceived;
        IEnumerable<object> NotificationQueue { get; }
        void HandleNotification(Action<object> handler, Type notificationType, bool remove);
    }
}
