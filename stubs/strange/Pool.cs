// Replacement for StrangeIoC, written for this project: object pools (used for Pooled() command bindings).
using System;
using System.Collections.Generic;

namespace strange.extensions.pool.api
{
	/// <summary>A store of reusable instances of one type.</summary>
	public interface IPool
	{
	}

	/// <summary>An object that is told when it goes back into a pool.</summary>
	public interface IPoolable
	{
		void Restore();
	}
}

namespace strange.extensions.pool.impl
{
	using strange.extensions.pool.api;

	/// <summary>
	/// Keeps returned instances and hands them out again; makes a new one with the factory when
	/// none is left.
	/// </summary>
	public class Pool : IPool
	{
		private readonly Stack<object> _instances = new Stack<object>();
		private readonly HashSet<object> _inPool = new HashSet<object>(ReferenceComparer.Instance);
		private readonly Func<object> _factory;

		public Pool(Type type, Func<object> factory)
		{
			poolType = type;
			_factory = factory;
		}

		public Type poolType { get; private set; }

		public object GetInstance()
		{
			if (_instances.Count > 0)
			{
				object value = _instances.Pop();
				_inPool.Remove(value);
				return value;
			}
			return _factory();
		}

		public void ReturnInstance(object value)
		{
			if (value == null || !_inPool.Add(value))
			{
				return;
			}
			IPoolable poolable = value as IPoolable;
			if (poolable != null)
			{
				poolable.Restore();
			}
			_instances.Push(value);
		}

		private sealed class ReferenceComparer : IEqualityComparer<object>
		{
			public static readonly ReferenceComparer Instance = new ReferenceComparer();

			public new bool Equals(object x, object y)
			{
				return ReferenceEquals(x, y);
			}

			public int GetHashCode(object obj)
			{
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
			}
		}
	}
}
