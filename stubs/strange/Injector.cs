// Replacement for StrangeIoC, written for this project: the injection binder, bindings and the reflection injector ([Inject] properties, [PostConstruct]).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using strange.framework.api;

namespace strange.extensions.injector.api
{
	public enum InjectionExceptionType
	{
		NULL_BINDING,
		MISSING_BINDING,
		NOT_INSTANTIABLE,
		SETTER_FAILED
	}

	/// <summary>Raised when an injection or an instance request can't be served.</summary>
	public class InjectionException : Exception
	{
		public InjectionException(string message, InjectionExceptionType exceptionType)
			: base(message)
		{
			type = exceptionType;
		}

		public InjectionException(string message, InjectionExceptionType exceptionType, Exception inner)
			: base(message, inner)
		{
			type = exceptionType;
		}

		public InjectionExceptionType type { get; private set; }
	}

	/// <summary>Sets the [Inject] members of an existing object and runs its [PostConstruct] methods.</summary>
	public interface IInjector
	{
		object Inject(object target);
		object Inject(object target, bool attemptConstructorInjection);
	}

	/// <summary>One binding: its keys (several Binds may share it), name and how its value is made.</summary>
	public interface IInjectionBinding : IBinding
	{
		IInjectionBinding Bind<T>();
		IInjectionBinding To<T>();
		IInjectionBinding To(Type type);
		IInjectionBinding ToValue(object o);
		IInjectionBinding ToName(object name);
		IInjectionBinding ToSingleton();
		IInjectionBinding CrossContext();
	}

	public interface IInjectionBinder : IInstanceProvider
	{
		IInjector injector { get; }
		IInjectionBinding Bind<T>();
		IInjectionBinding Bind(Type key);
		IInjectionBinding GetBinding<T>();
		T GetInstance<T>(object name);
	}

	/// <summary>
	/// A context's binder: its own bindings first, then the bindings shared by every context
	/// (CrossContext), which the first context holds.
	/// </summary>
	public interface ICrossContextInjectionBinder : IInjectionBinder
	{
		IInjectionBinder CrossContextBinder { get; set; }
	}
}

namespace strange.extensions.injector.impl
{
	using strange.extensions.injector.api;

	public class InjectionBinding : IInjectionBinding
	{
		private readonly InjectionBinder _creator;
		private readonly List<Type> _keys = new List<Type>();
		private object _name;
		private Type _concrete;
		private object _value;
		private bool _hasValue;
		private bool _singleton;
		private bool _crossContext;
		private bool _valueHandedOut;
		private object _singletonInstance;

		// Where the binding is currently registered, so a later ToName/CrossContext/Bind can move it.
		internal InjectionBinder registeredIn;
		internal readonly List<BindingKey> registeredKeys = new List<BindingKey>();
		// The bindings this one took a key from; they get it back when this one moves on (a new
		// Bind of a bound type, then ToName, leaves the earlier unnamed binding in place).
		internal readonly Dictionary<BindingKey, InjectionBinding> displaced = new Dictionary<BindingKey, InjectionBinding>();

		internal InjectionBinding(InjectionBinder creator)
		{
			_creator = creator;
		}

		public Type[] keys
		{
			get { return _keys.ToArray(); }
		}

		public object name
		{
			get { return _name; }
		}

		/// <summary>
		/// The value handed out: the bound value, the singleton once made, or else the type that
		/// will be made.
		/// </summary>
		public object value
		{
			get
			{
				if (_hasValue)
				{
					return _value;
				}
				if (_singletonInstance != null)
				{
					return _singletonInstance;
				}
				return concreteType;
			}
		}

		public bool isCrossContext
		{
			get { return _crossContext; }
		}

		internal Type concreteType
		{
			get { return _concrete ?? (_keys.Count > 0 ? _keys[0] : null); }
		}

		public IInjectionBinding Bind<T>()
		{
			return Bind(typeof(T));
		}

		public IInjectionBinding Bind(Type key)
		{
			if (key == null)
			{
				throw new InjectionException("Bind: the key type is null", InjectionExceptionType.NULL_BINDING);
			}
			if (!_keys.Contains(key))
			{
				_keys.Add(key);
			}
			_creator.Register(this);
			return this;
		}

		public IInjectionBinding To<T>()
		{
			return To(typeof(T));
		}

		public IInjectionBinding To(Type type)
		{
			_concrete = type;
			return this;
		}

		public IInjectionBinding ToValue(object o)
		{
			_value = o;
			_hasValue = true;
			_valueHandedOut = false;
			return this;
		}

		public IInjectionBinding ToName(object name)
		{
			_name = name;
			_creator.Register(this);
			return this;
		}

		public IInjectionBinding ToSingleton()
		{
			_singleton = true;
			return this;
		}

		public IInjectionBinding CrossContext()
		{
			_crossContext = true;
			_creator.Register(this);
			return this;
		}

		/// <summary>Hands out the binding's instance; new objects are injected by the asking injector.</summary>
		internal object Provide(Injector injector)
		{
			if (_hasValue)
			{
				// A bound value is itself injected when first handed out.
				if (!_valueHandedOut)
				{
					_valueHandedOut = true;
					if (Injector.NeedsInjection(_value) && Injector.MarkInjected(_value))
					{
						injector.InjectInto(_value, null, null);
					}
				}
				return _value;
			}
			if (_singleton)
			{
				if (_singletonInstance == null)
				{
					object instance = Injector.Create(concreteType, this);
					// Kept before injection, so a dependency that asks for it back gets the same one.
					_singletonInstance = instance;
					Injector.MarkInjected(instance);
					injector.InjectInto(instance, null, null);
				}
				return _singletonInstance;
			}
			object created = Injector.Create(concreteType, this);
			Injector.MarkInjected(created);
			injector.InjectInto(created, null, null);
			return created;
		}

		public override string ToString()
		{
			return string.Format("InjectionBinding[{0}{1} -> {2}]", string.Join(", ", _keys.Select(k => k.FullName)),
				_name != null ? " named " + _name : "", _hasValue ? "value " + _value : (concreteType != null ? concreteType.FullName : "?"));
		}
	}

	internal struct BindingKey : IEquatable<BindingKey>
	{
		public readonly Type type;
		public readonly object name;

		public BindingKey(Type type, object name)
		{
			this.type = type;
			this.name = name;
		}

		public bool Equals(BindingKey other)
		{
			return type == other.type && Equals(name, other.name);
		}

		public override bool Equals(object obj)
		{
			return obj is BindingKey && Equals((BindingKey)obj);
		}

		public override int GetHashCode()
		{
			return (type != null ? type.GetHashCode() * 397 : 0) ^ (name != null ? name.GetHashCode() : 0);
		}
	}

	/// <summary>
	/// A context's injection binder. Its own bindings are looked up first, then those of
	/// CrossContextBinder (the binder that holds the CrossContext bindings; null for that binder itself).
	/// </summary>
	public class InjectionBinder : ICrossContextInjectionBinder
	{
		private readonly Dictionary<BindingKey, InjectionBinding> _bindings = new Dictionary<BindingKey, InjectionBinding>();
		private readonly Injector _injector;

		public InjectionBinder()
		{
			_injector = new Injector(this);
		}

		public IInjector injector
		{
			get { return _injector; }
		}

		public IInjectionBinder CrossContextBinder { get; set; }

		public IInjectionBinding Bind<T>()
		{
			return Bind(typeof(T));
		}

		public IInjectionBinding Bind(Type key)
		{
			var binding = new InjectionBinding(this);
			binding.Bind(key);
			return binding;
		}

		/// <summary>(Re)registers a binding under all its keys and its name, here or in the cross-context binder.</summary>
		internal void Register(InjectionBinding binding)
		{
			if (binding.registeredIn != null)
			{
				binding.registeredIn.RemoveEntries(binding);
			}
			InjectionBinder target = this;
			if (binding.isCrossContext && CrossContextBinder is InjectionBinder)
			{
				target = (InjectionBinder)CrossContextBinder;
			}
			foreach (Type key in binding.keys)
			{
				var bindingKey = new BindingKey(key, binding.name);
				InjectionBinding existing;
				if (target._bindings.TryGetValue(bindingKey, out existing) && existing != binding)
				{
					binding.displaced[bindingKey] = existing;
				}
				target._bindings[bindingKey] = binding;
				binding.registeredKeys.Add(bindingKey);
			}
			binding.registeredIn = target;
		}

		private void RemoveEntries(InjectionBinding binding)
		{
			foreach (BindingKey key in binding.registeredKeys)
			{
				InjectionBinding existing;
				if (_bindings.TryGetValue(key, out existing) && existing == binding)
				{
					_bindings.Remove(key);
					InjectionBinding earlier;
					if (binding.displaced.TryGetValue(key, out earlier))
					{
						_bindings[key] = earlier;
					}
				}
			}
			binding.registeredKeys.Clear();
			binding.displaced.Clear();
			binding.registeredIn = null;
		}

		internal InjectionBinding GetLocalBinding(Type key, object name)
		{
			InjectionBinding binding;
			_bindings.TryGetValue(new BindingKey(key, name), out binding);
			return binding;
		}

		internal InjectionBinding FindBinding(Type key, object name)
		{
			InjectionBinding binding = GetLocalBinding(key, name);
			if (binding == null && CrossContextBinder is InjectionBinder)
			{
				binding = ((InjectionBinder)CrossContextBinder).GetLocalBinding(key, name);
			}
			return binding;
		}

		public IInjectionBinding GetBinding<T>()
		{
			return FindBinding(typeof(T), null);
		}

		public IInjectionBinding GetBinding(Type key)
		{
			return FindBinding(key, null);
		}

		public T GetInstance<T>()
		{
			return (T)GetInstance(typeof(T), null);
		}

		public T GetInstance<T>(object name)
		{
			return (T)GetInstance(typeof(T), name);
		}

		public object GetInstance(Type key)
		{
			return GetInstance(key, null);
		}

		public object GetInstance(Type key, object name)
		{
			InjectionBinding binding = FindBinding(key, name);
			if (binding == null)
			{
				throw new InjectionException(string.Format("GetInstance: there is no binding for {0}{1}",
					key != null ? key.FullName : "null", name != null ? " named " + Injector.NameToString(name) : ""),
					InjectionExceptionType.NULL_BINDING);
			}
			return binding.Provide(_injector);
		}

	}

	/// <summary>A binder's injector: resolves [Inject] members from that binder, then runs [PostConstruct].</summary>
	public class Injector : IInjector
	{
		private static readonly Dictionary<Type, TypeInjectionInfo> Infos = new Dictionary<Type, TypeInjectionInfo>();
		private static ConditionalWeakTable<object, object> _injected = new ConditionalWeakTable<object, object>();

		private readonly InjectionBinder _binder;

		public Injector(InjectionBinder binder)
		{
			_binder = binder;
		}

		public object Inject(object target)
		{
			return Inject(target, true);
		}

		/// <summary>Injects an existing object and runs its [PostConstruct] methods (every call does).</summary>
		public object Inject(object target, bool attemptConstructorInjection)
		{
			if (target == null)
			{
				throw new InjectionException("Inject: the target is null", InjectionExceptionType.NULL_BINDING);
			}
			MarkInjected(target);
			InjectInto(target, null, null);
			return target;
		}

		/// <summary>
		/// Sets every [Inject] member of target. A member whose type is in overrides (unnamed) takes
		/// that value; one with no binding takes fallback when fallback fits its type.
		/// </summary>
		internal void InjectInto(object target, IDictionary<Type, object> overrides, object fallback, bool runPostConstruct = true)
		{
			Type targetType = target.GetType();
			TypeInjectionInfo info = GetInfo(targetType);
			foreach (InjectionPoint point in info.points)
			{
				object value = Resolve(point, targetType, overrides, fallback);
				try
				{
					point.Set(target, value);
				}
				catch (Exception e)
				{
					throw new InjectionException(string.Format("Injection failed: setting {0}.{1} ({2}) threw: {3}",
						targetType.FullName, point.memberName, point.type.FullName, e.Message), InjectionExceptionType.SETTER_FAILED, e);
				}
			}
			if (!runPostConstruct)
			{
				return;
			}
			foreach (MethodInfo method in info.postConstructs)
			{
				method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}

		private object Resolve(InjectionPoint point, Type targetType, IDictionary<Type, object> overrides, object fallback)
		{
			object value;
			if (point.name == null && overrides != null && overrides.TryGetValue(point.type, out value))
			{
				return value;
			}
			InjectionBinding binding = _binder.FindBinding(point.type, point.name);
			if (binding != null)
			{
				return binding.Provide(this);
			}
			if (point.name == null && fallback != null && point.type.IsInstanceOfType(fallback))
			{
				return fallback;
			}
			throw new InjectionException(string.Format(
				"Injection failed: no binding for {0}{1}, needed by [Inject] {2}.{3}. Bind it with injectionBinder.Bind<{4}>(){5}...",
				point.type.FullName, point.name != null ? " named " + NameToString(point.name) : "", targetType.FullName,
				point.memberName, point.type.Name, point.name != null ? ".ToName(" + NameToString(point.name) + ")" : ""),
				InjectionExceptionType.MISSING_BINDING);
		}

		internal static string NameToString(object name)
		{
			if (name == null)
			{
				return "null";
			}
			if (name is Enum)
			{
				return name.GetType().Name + "." + name;
			}
			if (name is string)
			{
				return "\"" + name + "\"";
			}
			return name.ToString();
		}

		/// <summary>Makes a new object of type with its parameterless constructor.</summary>
		internal static object Create(Type type, InjectionBinding binding)
		{
			if (type == null || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
			{
				throw new InjectionException(string.Format("Can't make an instance of {0} for {1}: bind it To<> a concrete class or ToValue",
					type != null ? type.FullName : "null", binding), InjectionExceptionType.NOT_INSTANTIABLE);
			}
			try
			{
				return Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException e)
			{
				throw new InjectionException(string.Format("Can't make an instance of {0} for {1}: it has no parameterless constructor",
					type.FullName, binding), InjectionExceptionType.NOT_INSTANTIABLE, e);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
				throw;
			}
		}

		/// <summary>Whether an object can carry injections (not a primitive, string or other value).</summary>
		internal static bool NeedsInjection(object value)
		{
			if (value == null)
			{
				return false;
			}
			Type type = value.GetType();
			return !(type.IsPrimitive || type.IsEnum || value is string || value is Delegate || type.IsValueType);
		}

		/// <summary>
		/// Records that an object was injected; false when it already was. Objects handed to the
		/// container (bound values, views, the context view) are injected only once this way.
		/// </summary>
		internal static bool MarkInjected(object value)
		{
			lock (_injected)
			{
				object dummy;
				if (_injected.TryGetValue(value, out dummy))
				{
					return false;
				}
				_injected.Add(value, null);
				return true;
			}
		}

		internal static void ResetInjected()
		{
			lock (_injected)
			{
				_injected = new ConditionalWeakTable<object, object>();
			}
		}

		private static TypeInjectionInfo GetInfo(Type type)
		{
			lock (Infos)
			{
				TypeInjectionInfo info;
				if (!Infos.TryGetValue(type, out info))
				{
					info = new TypeInjectionInfo(type);
					Infos[type] = info;
				}
				return info;
			}
		}

		internal sealed class InjectionPoint
		{
			public Type type;
			public object name;
			public string memberName;
			public PropertyInfo property;
			public FieldInfo field;

			public void Set(object target, object value)
			{
				if (property != null)
				{
					property.SetValue(target, value, BindingFlags.DoNotWrapExceptions, null, null, null);
				}
				else
				{
					field.SetValue(target, value);
				}
			}
		}

		private sealed class TypeInjectionInfo
		{
			public readonly List<InjectionPoint> points = new List<InjectionPoint>();
			public readonly List<MethodInfo> postConstructs = new List<MethodInfo>();

			public TypeInjectionInfo(Type type)
			{
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				var seenMethods = new HashSet<MethodInfo>();
				var found = new List<KeyValuePair<int, MethodInfo>>();
				var depth = new List<Type>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					depth.Add(t);
				}
				// Base classes first, so inherited injections and post-constructs come before the derived ones.
				for (int level = depth.Count - 1; level >= 0; level--)
				{
					Type t = depth[level];
					foreach (PropertyInfo property in t.GetProperties(flags))
					{
						var attribute = (Inject)Attribute.GetCustomAttribute(property, typeof(Inject), true);
						if (attribute == null || property.GetIndexParameters().Length > 0)
						{
							continue;
						}
						MethodInfo setter = property.GetSetMethod(true);
						if (setter == null)
						{
							continue;
						}
						// An overriding (or hiding) property replaces the base one of the same name.
						points.RemoveAll(p => p.property != null && p.memberName == property.Name);
						points.Add(new InjectionPoint
						{
							type = property.PropertyType, name = attribute.name, memberName = property.Name, property = property
						});
					}
					foreach (FieldInfo field in t.GetFields(flags))
					{
						var attribute = (Inject)Attribute.GetCustomAttribute(field, typeof(Inject), true);
						if (attribute == null || field.IsInitOnly)
						{
							continue;
						}
						points.Add(new InjectionPoint
						{
							type = field.FieldType, name = attribute.name, memberName = field.Name, field = field
						});
					}
					foreach (MethodInfo method in t.GetMethods(flags).OrderBy(m => m.MetadataToken))
					{
						var attribute = (PostConstruct)Attribute.GetCustomAttribute(method, typeof(PostConstruct), true);
						if (attribute == null || method.GetParameters().Length > 0)
						{
							continue;
						}
						// A virtual method and its overrides run once; invoking the base definition dispatches to the override.
						MethodInfo root = method.GetBaseDefinition();
						if (!seenMethods.Add(root))
						{
							continue;
						}
						found.Add(new KeyValuePair<int, MethodInfo>(attribute.priority, root));
					}
				}
				// Stable by priority; otherwise base first, then declaration order.
				postConstructs.AddRange(found.Select((pair, index) => new { pair, index })
					.OrderBy(x => x.pair.Key).ThenBy(x => x.index).Select(x => x.pair.Value));
			}
		}
	}
}
