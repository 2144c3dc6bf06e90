// Replacement for StrangeIoC, written for this project: the [Inject] and [PostConstruct] attributes (global namespace, as the code uses them).
using System;

/// <summary>
/// Marks a property (or field) to be set by the injector. The optional name is an enum value or
/// a string and must match a binding made with ToName(sameName).
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class Inject : Attribute
{
	public Inject()
	{
	}

	public Inject(object n)
	{
		name = n;
	}

	public object name { get; set; }
}

/// <summary>
/// Marks a method that runs once all the object's injections are set. A method marked on a base
/// class and overridden without the attribute still runs (the override, once).
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
public class PostConstruct : Attribute
{
	public PostConstruct()
	{
	}

	public int priority { get; set; }
}
