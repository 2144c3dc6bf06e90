// Replacement for StrangeIoC, written for this project: signals (Signal, Signal<T> .. Signal<T,U,V,W>) with AddListener/AddOnce/RemoveListener/Dispatch.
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
		void Dispatch(object[] args);
		void AddBaseListener(Action<IBaseSignal, object[]> callback);
		void RemoveBaseListener(Action<IBaseSignal, object[]> callback);
		List<Type> GetTypes();
	}
}

namespace strange.extensions.signal.impl
{
	using strange.extensions.signal.api;

	/// <summary>Listeners of one delegate type: each added once, kept in order, plus one-shot listeners.</summary>
	internal sealed class ListenerList<TDelegate> where TDelegate : Delegate
	{
		private readonly List<TDelegate> _listeners = new List<TDelegate>();
		private readonly List<TDelegate> _once = new List<TDelegate>();

		public void Add(TDelegate callback)
		{
			if (callback != null && !_listeners.Contains(callback))
			{
				_listeners.Add(callback);
			}
		}

		public void AddOnce(TDelegate callback)
		{
			if (callback != null && !_once.Contains(callback))
			{
				_once.Add(callback);
			}
		}

		public void Remove(TDelegate callback)
		{
			if (callback == null)
			{
				return;
			}
			_listeners.Remove(callback);
			_once.Remove(callback);
		}

		public void Clear()
		{
			_listeners.Clear();
			_once.Clear();
		}

		/// <summary>The listeners to call for one dispatch; the one-shot ones are dropped here.</summary>
		public TDelegate[] TakeForDispatch()
		{
			TDelegate[] result = _listeners.Concat(_once).ToArray();
			_once.Clear();
			return result;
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

		public void AddOnce(Action callback)
		{
			_listeners.AddOnce(callback);
		}

		public void RemoveListener(Action callback)
		{
			_listeners.Remove(callback);
		}

		public void RemoveAllListeners()
		{
			_listeners.Clear();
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

		public void AddOnce(Action<T> callback)
		{
			_listeners.AddOnce(callback);
		}

		public void RemoveListener(Action<T> callback)
		{
			_listeners.Remove(callback);
		}

		public void RemoveAllListeners()
		{
			_listeners.Clear();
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

		public void AddOnce(Action<T, U> callback)
		{
			_listeners.AddOnce(callback);
		}

		public void RemoveListener(Action<T, U> callback)
		{
			_listeners.Remove(callback);
		}

		public void RemoveAllListeners()
		{
			_listeners.Clear();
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

	public class Signal<T, U, V> : BaseSignal
	{
		private readonly ListenerList<Action<T, U, V>> _listeners = new ListenerList<Action<T, U, V>>();

		public void AddListener(Action<T, U, V> callback)
		{
			_listeners.Add(callback);
		}

		public void AddOnce(Action<T, U, V> callback)
		{
			_listeners.AddOnce(callback);
		}

		public void RemoveListener(Action<T, U, V> callback)
		{
			_listeners.Remove(callback);
		}

		public void RemoveAllListeners()
		{
			_listeners.Clear();
		}

		public void Dispatch(T type1, U type2, V type3)
		{
			Fire(_listeners, callback => callback(type1, type2, type3), new object[] { type1, type2, type3 });
		}

		public override List<Type> GetTypes()
		{
			return new List<Type> { typeof(T), typeof(U), typeof(V) };
		}
	}

	public class Signal<T, U, V, W> : BaseSignal
	{
		private readonly ListenerList<Action<T, U, V, W>> _listeners = new ListenerList<Action<T, U, V, W>>();

		public void AddListener(Action<T, U, V, W> callback)
		{
			_listeners.Add(callback);
		}

		public void AddOnce(Action<T, U, V, W> callback)
		{
			_listeners.AddOnce(callback);
		}

		public void RemoveListener(Action<T, U, V, W> callback)
		{
			_listeners.Remove(callback);
		}

		public void RemoveAllListeners()
		{
			_listeners.Clear();
		}

		public void Dispatch(T type1, U type2, V type3, W type4)
		{
			Fire(_listeners, callback => callback(type1, type2, type3, type4), new object[] { type1, type2, type3, type4 });
		}

		public override List<Type> GetTypes()
		{
			return new List<Type> { typeof(T), typeof(U), typeof(V), typeof(W) };
		}
	}
}
