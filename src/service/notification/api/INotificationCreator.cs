/*
 * Turns a server message into a notification object for the declared MessageType, reporting
 * success as a bool with the result in an out parameter.
 */
using System;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.service.notification.api
{
    public interface INotificationCreator
    {
        Type MessageType { get; }
        bool TryCreateNotification(SerializableSFSType message, out object notification);
    }
}
