// Replacement for StrangeIoC, written for this project: the dispatcher interfaces and the event dispatcher (passes each event to its triggerables, such as command binders).
using System;
using System.Collections.Generic;

namespace strange.extensions.dispatcher.api
{
	/// <summary>Sends an event key, with optional data, to whoever listens.</summary>
	public interface IDispatcher
	{
		void Dispatch(object eventType);
		void Dispatch(object eventType, object data);
	}

	/// <summary>Something a dispatcher passes its events on to (a command binder, another dispatcher).</summary>
	public interface ITriggerable
	{
		bool Trigger(object key, object data);
	}
}

namespace strange.extensions.dispatcher.eventdispatcher.api
{
	using strange.extensions.dispatcher.api;

	/// <summary>What a dispatch carries: the key (type) and the data.</summary>
	public interface IEvent
	{
		object data { get; set; }
	}

	public interface IEventDispatcher : IDispatcher
	{
	}
}

namespace strange.extensions.dispatcher.eventdispatcher.impl
{
	using strange.extensions.dispatcher.api;
	using strange.extensions.dispatcher.eventdispatcher.api;

	public class TmEvent : IEvent
	{
		public TmEvent()
		{
		}

		public TmEvent(object type, object data)
		{
			this.type = type;
			this.data = data;
		}

		public object type { get; set; }
		public object data { get; set; }

		public override string ToString()
		{
			return "TmEvent[" + type + "]";
		}
	}

	/// <summary>
	/// Dispatch(key, data) passes the event to every triggerable: the context's command binder, and
	/// for the cross-context dispatcher, the dispatcher of each live context.
	/// </summary>
	public class EventDispatcher : IEventDispatcher, ITriggerable
	{
		private readonly List<ITriggerable> _triggerables = new List<ITriggerable>();

		public void AddTriggerable(ITriggerable target)
		{
			if (target != null && !_triggerables.Contains(target))
			{
				_triggerables.Add(target);
			}
		}

		public void RemoveTriggerable(ITriggerable target)
		{
			_triggerables.Remove(target);
		}

		public void Dispatch(object eventType)
		{
			Dispatch(eventType, null);
		}

		public void Dispatch(object eventType, object data)
		{
			if (eventType == null)
			{
				throw new ArgumentNullException("eventType", "EventDispatcher.Dispatch: the event key is null");
			}
			IEvent evt = data as IEvent;
			if (evt == null)
			{
				evt = new TmEvent(eventType, data);
			}

			foreach (ITriggerable triggerable in _triggerables.ToArray())
			{
				triggerable.Trigger(eventType, evt);
			}
		}

		/// <summary>Another dispatcher passing its event on: dispatched here with the same event.</summary>
		public bool Trigger(object key, object data)
		{
			Dispatch(key, data);
			return true;
		}
	}
}
