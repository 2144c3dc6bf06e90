// Replacement for StrangeIoC, written for this project: the dispatcher interfaces and the event dispatcher (listeners with and without the event, triggerables such as command binders).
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

	public interface ITriggerProvider
	{
		void AddTriggerable(ITriggerable target);
		void RemoveTriggerable(ITriggerable target);
		int Triggerables { get; }
	}
}

namespace strange.extensions.dispatcher.eventdispatcher.api
{
	using strange.extensions.dispatcher.api;

	/// <summary>What a dispatch carries: the key (type), who sent it (target) and the data.</summary>
	public interface IEvent
	{
		object type { get; set; }
		object target { get; set; }
		object data { get; set; }
	}

	public delegate void EventCallback(IEvent payload);

	public delegate void EmptyCallback();

	public interface IEventDispatcher : IDispatcher
	{
		void AddListener(object evt, EventCallback callback);
		void AddListener(object evt, EmptyCallback callback);
		void RemoveListener(object evt, EventCallback callback);
		void RemoveListener(object evt, EmptyCallback callback);
		bool HasListener(object evt, EventCallback callback);
		bool HasListener(object evt, EmptyCallback callback);
		void UpdateListener(bool toAdd, object evt, EventCallback callback);
		void UpdateListener(bool toAdd, object evt, EmptyCallback callback);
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

		public TmEvent(object type, IEventDispatcher target, object data)
		{
			this.type = type;
			this.target = target;
			this.data = data;
		}

		public object type { get; set; }
		public object target { get; set; }
		public object data { get; set; }

		public override string ToString()
		{
			return "TmEvent[" + type + "]";
		}
	}

	/// <summary>
	/// Dispatch(key, data) calls the key's listeners (in the order added), then passes the event to
	/// every triggerable: the context's command binder, and for the cross-context dispatcher, the
	/// dispatcher of each live context.
	/// </summary>
	public class EventDispatcher : IEventDispatcher, ITriggerProvider, ITriggerable
	{
		private readonly Dictionary<object, List<Delegate>> _listeners = new Dictionary<object, List<Delegate>>();
		private readonly List<ITriggerable> _triggerables = new List<ITriggerable>();

		public int Triggerables
		{
			get { return _triggerables.Count; }
		}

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
				evt = new TmEvent(eventType, this, data);
			}

			List<Delegate> list;
			if (_listeners.TryGetValue(eventType, out list) && list.Count > 0)
			{
				foreach (Delegate callback in list.ToArray())
				{
					// A listener removed by an earlier one in this dispatch is skipped.
					if (!list.Contains(callback))
					{
						continue;
					}
					var eventCallback = callback as EventCallback;
					if (eventCallback != null)
					{
						eventCallback(evt);
					}
					else
					{
						((EmptyCallback)callback)();
					}
				}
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

		public void AddListener(object evt, EventCallback callback)
		{
			Add(evt, callback);
		}

		public void AddListener(object evt, EmptyCallback callback)
		{
			Add(evt, callback);
		}

		public void RemoveListener(object evt, EventCallback callback)
		{
			Remove(evt, callback);
		}

		public void RemoveListener(object evt, EmptyCallback callback)
		{
			Remove(evt, callback);
		}

		public bool HasListener(object evt, EventCallback callback)
		{
			return Has(evt, callback);
		}

		public bool HasListener(object evt, EmptyCallback callback)
		{
			return Has(evt, callback);
		}

		public void UpdateListener(bool toAdd, object evt, EventCallback callback)
		{
			if (toAdd)
			{
				AddListener(evt, callback);
			}
			else
			{
				RemoveListener(evt, callback);
			}
		}

		public void UpdateListener(bool toAdd, object evt, EmptyCallback callback)
		{
			if (toAdd)
			{
				AddListener(evt, callback);
			}
			else
			{
				RemoveListener(evt, callback);
			}
		}

		private void Add(object evt, Delegate callback)
		{
			if (evt == null || callback == null)
			{
				return;
			}
			List<Delegate> list;
			if (!_listeners.TryGetValue(evt, out list))
			{
				list = new List<Delegate>();
				_listeners[evt] = list;
			}
			if (!list.Contains(callback))
			{
				list.Add(callback);
			}
		}

		private void Remove(object evt, Delegate callback)
		{
			List<Delegate> list;
			if (evt != null && callback != null && _listeners.TryGetValue(evt, out list))
			{
				list.Remove(callback);
			}
		}

		private bool Has(object evt, Delegate callback)
		{
			List<Delegate> list;
			return evt != null && callback != null && _listeners.TryGetValue(evt, out list) && list.Contains(callback);
		}
	}
}
