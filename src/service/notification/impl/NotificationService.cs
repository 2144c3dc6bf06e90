/*
 * Collects notifications from server pushes and hands them to the UI one at a time. After
 * injection, it registers each creator with the game server for its service type and message type.
 * Each matching push is offered to its creator, and any notification produced is appended to the
 * queue, after which NotificationReceived reports its type. HandleNotification later gives the
 * oldest notification of a type to a handler and can remove it.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.notification.api;
using com.telrania.dice.legends.service.notification.creator;

namespace com.telrania.dice.legends.service.notification.impl
{
	public class NotificationService : INotificationService
	{
		private readonly IList<object> _notifications;

		/// <summary>
		/// Keyed by the service that sends the push; one service can feed several creators, as
		/// TOURNAMENT does here.
		/// </summary>
		private readonly IDictionary<ServiceType, INotificationCreator[]> _notificationCreators;

		public NotificationService()
		{
			_notifications = new List<object>();
			_notificationCreators = new Dictionary<ServiceType, INotificationCreator[]>()
			{
				{
					ServiceType.TOURNAMENT, new INotificationCreator[]
					{
						new JackpotNotificationCreator(),
						new TournamentNotificationCreator()
					}
				},
				{
					ServiceType.PROFILE, new INotificationCreator[]
					{
						new LevelUpNotificationCreator()
					}
				}
			};

		}

		[Inject]
		public IGameServer GameServer { get; set; }

		public event Action<Type> NotificationReceived;

		public IEnumerable<object> NotificationQueue
		{
			get { return _notifications; }
		}

		[PostConstruct]
		public void RegisterHandlers()
		{
			foreach (var serviceNotificationCreator in _notificationCreators)
			{
				var serviceType = serviceNotificationCreator.Key;

				foreach (var localNotificationCreator in serviceNotificationCreator.Value)
				{
					// The loop-local copy makes each lambda capture its own creator rather than
					// the shared loop variable.
					var notificationCreator = localNotificationCreator;
					GameServer.AddResponseHandler(serviceType, notificationCreator.MessageType, 
						(m) => HandleMessage(m, notificationCreator));
				}
			}
		}

		void HandleMessage(Sfs2X.Protocol.Serialization.SerializableSFSType message, INotificationCreator notificationCreator)
		{
			object notification;

			if (!notificationCreator.TryCreateNotification (message, out notification))
				return;

			// The queue grows only here, and items leave only through HandleNotification with
			// remove set.
			_notifications.Add(notification);

			if (NotificationReceived != null)
				NotificationReceived (notification.GetType ());
		}

		/// <summary>
		/// Hands the oldest notification of the exact type (subclasses are not handled) to the
		/// handler; with remove set, it leaves the queue.
		/// </summary>
		public void HandleNotification(Action<object> handler, Type notificationType, bool remove)
		{
			for (int index = 0; index < _notifications.Count; index++)
			{
				var notification = _notifications[index];
				if (notification.GetType() != notificationType)
					continue;

				handler(notification);
				if (remove)
					_notifications.RemoveAt(index);
				// One notification per handler: the next of the type waits for its own widget.
				return;
			}
		}
	}
}
