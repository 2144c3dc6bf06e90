/*
 * Base for notification creators: it reports its push type, downcasts any message it gets, and
 * calls the typed overload that subclasses implement. A message of another type returns false with
 * a null notification.
 */
using System;
using Sfs2X.Protocol.Serialization;
using com.telrania.dice.legends.service.notification.api;

namespace com.telrania.dice.legends.service.notification.creator
{
	public abstract class NotificationCreator<T> : INotificationCreator where T : class, SerializableSFSType
	{
		public Type MessageType
		{
			get { return typeof(T); }
		}

		public bool TryCreateNotification(SerializableSFSType message, out object notification)
		{
			var targetMessage = message as T;

			if (targetMessage != null)
				return TryCreateNotification(targetMessage, out notification);

			notification = null;
			return false;
		}
		protected abstract bool TryCreateNotification(T message, out object notification);
	}
}
