// Replacement for StrangeIoC, written for this project: signals (Signal, Signal<T>, Signal<T,U>) with AddListener/RemoveListener/Dispatch.
using System;
using System.Collections.Generic;
using System.Linq;

namespace strange.extensions.signal.api
{
	/// <summary>
	/// The untyped side of every signal: a dispatch with its arguments as an array, heard by base
	/// listeners (a command binder that binds the signal as a command key uses it).
	/// </summary>
	public interface IBaseSignal
	{
		void AddBaseListener(Action<IBaseSignal, object[]> callback);
		void RemoveBaseListener(Action<IBaseSignal, object[]> callback);
		List<Type> GetTypes();
	}
}

namespace strange.extensions.signal.impl
{
	using strange.extensions.signal.api;

	/// <summary>Listeners of one delegate type: each added once, kept in order.</summary>
	internal sealed class ListenerList<TDelegate> where TDelegate : Delegate
	{
		private readonly List<TDelegate> _listeners = new List<TDelegate>();

		public void Add(TDelegate callback)
		{
			if (callback != null && !_listeners.Contains(callback))
			{
				_listeners.Add(callback);
			}
		}

		public void Remove(TDelegate callback)
		{
			if (callback == null)
			{
				return;
			}
			_listeners.Remove(callback);
		}

		/// <summary>The listeners to call for one dispatch.</summary>
		public TDelegate[] TakeForDispatch()
		{
			return _listeners.ToArray();
		}
	}

	public class BaseSignal : IBaseSignal
	{
		private readonly ListenerList<Action<IBaseSignal, object[]>> _baseListeners = new ListenerList<Action<IBaseSignal, object[]>>();

		public void Dispatch(object[] args)
		{
			foreach (Action<IBaseSignal, object[]> callback in _baseListeners.TakeForDispatch())
			{
				callback(this, args);
			}
		}

		public void AddBaseListener(Action<IBaseSignal, object[]> callback)
		{
			_baseListeners.Add(callback);
		}

		public void RemoveBaseListener(Action<IBaseSignal, object[]> callback)
		{
			_baseListeners.Remove(callback);
		}

		public virtual List<Type> GetTypes()
		{
			return new List<Type>();
		}

		/// <summary>Calls the typed listeners, then the base listeners with the arguments.</summary>
		internal void Fire<TDelegate>(ListenerList<TDelegate> listeners, Action<TDelegate> call, object[] args)
			where TDelegate : Delegate
		{
			foreach (TDelegate callback in listeners.TakeForDispatch())
			{
				call(callback);
			}
			Dispatch(args);
		}
	}

	public class Signal : BaseSignal
	{
		private readonly ListenerList<Action> _listeners = new ListenerList<Action>();

		public void AddListener(Action callback)
		{
			_listeners.Add(callback);
		}

		public void RemoveListener(Action callback)
		{
			_listeners.Remove(callback);
		}

		public void Dispatch()
		{
			Fire(_listeners, callback => callback(), new object[0]);
		}
	}

	public class Signal<T> : BaseSignal
	{
		private readonly ListenerList<Action<T>> _listeners = new ListenerList<Action<T>>();

		public void AddListener(Action<T> callback)
		{
			_listeners.Add(callback);
		}

		public void RemoveListener(Action<T> callback)
		{
			_listeners.Remove(callback);
		}

		public void Dispatch(T type1)
		{
			Fire(_listeners, callback => callback(type1), new object[] { type1 });
		}

		public override List<Type> GetTypes()
		{
			return new List<Type> { typeof(T) };
		}
	}

	public class Signal<T, U> : BaseSignal
	{
		private readonly ListenerList<Action<T, U>> _listeners = new ListenerList<Action<T, U>>();

		public void AddListener(Action<T, U> callback)
		{
			_listeners.Add(callback);
		}

		public void RemoveListener(Action<T, U> callback)
		{
			_listeners.Remove(callback);
		}

		public void Dispatch(T type1, U type2)
		{
			Fire(_listeners, callback => callback(type1, type2), new object[] { type1, type2 });
		}

		public override List<Type> GetTypes()
		{
			return new List<Type> { typeof(T), typeof(U) };
		}
	}
}
