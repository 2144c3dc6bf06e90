// Replacement for StrangeIoC, written for this project: the framework binding interfaces (IBinding, IInstanceProvider).
using System;

namespace strange.framework.api
{
	/// <summary>A binding: one or more keys, an optional name and the value handed out.</summary>
	public interface IBinding
	{
		object value { get; }
	}

	/// <summary>Hands out instances by type.</summary>
	public interface IInstanceProvider
	{
		T GetInstance<T>();
	}
}

namespace strange.framework.impl
{
}
