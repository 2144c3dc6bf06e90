// Replacement for StrangeIoC, written for this project: commands (Command, EventCommand) and the command binder (event, type, enum and signal keys; sequences, Once, Pooled).
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.pool.impl;
using strange.extensions.signal.api;
using strange.framework.api;

namespace strange.extensions.command.api
{
	public interface ICommand
	{
	}

	/// <summary>The commands bound to one key and how they run.</summary>
	public interface ICommandBinding : IBinding
	{
		ICommandBinding To<T>();
		/// <summary>Run one after another: each waits until the previous one is released; a failure stops the rest.</summary>
		ICommandBinding InSequence();
		/// <summary>Unbind after the first firing.</summary>
		ICommandBinding Once();
		/// <summary>Reuse released command instances.</summary>
		ICommandBinding Pooled();
	}

	public interface ICommandBinder
	{
		ICommandBinding Bind<T>();
		ICommandBinding Bind(object key);
		void ReleaseCommand(ICommand command);
		void Stop(object key);
	}
}

namespace strange.extensions.command.impl
{
	using strange.extensions.command.api;

	/// <summary>
	/// Base of the commands. Execute runs once per firing; a command that must wait calls Retain
	/// and later Release (which lets the next command of a sequence run). Fail stops its sequence.
	/// </summary>
	public class Command : ICommand
	{
		// Set by the binder that runs the command.
		internal CommandBinder runner;
		internal CommandBinder.SequenceRun run;
		internal CommandBinding binding;
		internal bool finished;
		internal bool created;

		public IInjectionBinder injectionBinder { get; set; }

		public ICommandBinder commandBinder { get; set; }

		public object data { get; set; }

		public bool retain { get; protected set; }

		public bool cancelled { get; protected set; }

		public int sequenceId { get; set; }

		public virtual void Execute()
		{
			throw new InvalidOperationException(GetType().FullName + " must override Command.Execute");
		}

		public virtual void Retain()
		{
			retain = true;
		}

		public virtual void Release()
		{
			retain = false;
			if (commandBinder != null)
			{
				commandBinder.ReleaseCommand(this);
			}
		}

		/// <summary>Stops the sequence this command runs in; the commands after it don't run.</summary>
		public virtual void Fail()
		{
			if (commandBinder != null)
			{
				commandBinder.Stop(this);
			}
		}

		/// <summary>Clears the run state before a pooled instance is used again.</summary>
		internal void ResetForRun()
		{
			retain = false;
			cancelled = false;
			finished = false;
		}
	}

	/// <summary>A command fired by a dispatcher: evt is the event (evt.data the dispatched data).</summary>
	public class EventCommand : Command
	{
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }

		[Inject]
		public IEvent evt { get; set; }
	}

	public class CommandBinding : ICommandBinding
	{
		private readonly List<Type> _commands = new List<Type>();

		internal CommandBinding(object key)
		{
			this.key = key;
		}

		public object key { get; private set; }

		public object value
		{
			get { return commands; }
		}

		public Type[] commands
		{
			get { return _commands.ToArray(); }
		}

		public bool isSequence { get; private set; }

		public bool isOneOff { get; private set; }

		public bool isPooled { get; private set; }

		public ICommandBinding To<T>()
		{
			return To(typeof(T));
		}

		public ICommandBinding To(object value)
		{
			Type type = value as Type;
			if (type == null || !typeof(ICommand).IsAssignableFrom(type))
			{
				throw new ArgumentException("CommandBinding.To: " + value + " is not a command type (bound to " + key + ")");
			}
			_commands.Add(type);
			return this;
		}

		public ICommandBinding InSequence()
		{
			isSequence = true;
			return this;
		}

		public ICommandBinding Once()
		{
			isOneOff = true;
			return this;
		}

		public ICommandBinding Pooled()
		{
			isPooled = true;
			return this;
		}
	}

	/// <summary>
	/// A context's command binder. Keys are event keys fired on the context dispatcher (ContextEvent
	/// values, enum values, command types dispatched with Dispatch(typeof(X), data)) and signal
	/// types (the commands run when that signal instance is dispatched).
	/// </summary>
	public class CommandBinder : ICommandBinder, ITriggerable
	{
		private readonly Dictionary<object, CommandBinding> _bindings = new Dictionary<object, CommandBinding>();
		private readonly Dictionary<Type, Pool> _pools = new Dictionary<Type, Pool>();
		private readonly Dictionary<Type, KeyValuePair<IBaseSignal, Action<IBaseSignal, object[]>>> _signalHooks =
			new Dictionary<Type, KeyValuePair<IBaseSignal, Action<IBaseSignal, object[]>>>();
		private readonly List<Type> _pendingSignals = new List<Type>();
		private readonly List<SequenceRun> _activeRuns = new List<SequenceRun>();
		private readonly InjectionBinder _injectionBinder;
		private readonly IEventDispatcher _dispatcher;
		private bool _signalsReady;
		private bool _disposed;

		public CommandBinder(InjectionBinder injectionBinder, IEventDispatcher dispatcher)
		{
			_injectionBinder = injectionBinder;
			_dispatcher = dispatcher;
		}

		internal sealed class SequenceRun
		{
			public CommandBinding binding;
			public Type[] commands;
			public object key;
			public object data;
			public bool stopped;
		}

		public ICommandBinding Bind<T>()
		{
			return Bind(typeof(T));
		}

		public ICommandBinding Bind(object key)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key", "CommandBinder.Bind: the key is null");
			}
			CommandBinding binding;
			if (_bindings.TryGetValue(key, out binding))
			{
				// Binding a key again adds to its commands, as a second Bind(key).To<X>() does.
				return binding;
			}
			binding = new CommandBinding(key);
			_bindings[key] = binding;
			if (IsSignalKey(key))
			{
				if (_signalsReady)
				{
					HookSignal((Type)key);
				}
				else if (!_pendingSignals.Contains((Type)key))
				{
					_pendingSignals.Add((Type)key);
				}
			}
			return binding;
		}

		public void Unbind(object key)
		{
			if (key == null)
			{
				return;
			}
			_bindings.Remove(key);
			Type type = key as Type;
			if (type != null)
			{
				_pendingSignals.Remove(type);
				UnhookSignal(type);
			}
		}

		public bool Trigger(object key, object data)
		{
			ReactTo(key, data);
			return true;
		}

		public void ReactTo(object key, object data)
		{
			CommandBinding binding;
			if (_disposed || key == null || !_bindings.TryGetValue(key, out binding))
			{
				return;
			}
			if (binding.isOneOff)
			{
				Unbind(key);
			}
			Type[] commands = binding.commands;
			if (binding.isSequence)
			{
				var run = new SequenceRun { binding = binding, commands = commands, key = key, data = data };
				_activeRuns.Add(run);
				RunStep(run, 0);
			}
			else
			{
				foreach (Type type in commands)
				{
					Invoke(type, binding, key, data, null, 0);
				}
			}
		}

		private void RunStep(SequenceRun run, int index)
		{
			if (run.stopped || index >= run.commands.Length)
			{
				_activeRuns.Remove(run);
				return;
			}
			Invoke(run.commands[index], run.binding, run.key, run.data, run, index);
		}

		private void Invoke(Type type, CommandBinding binding, object key, object data, SequenceRun run, int index)
		{
			Command command = GetCommand(type, binding);
			command.ResetForRun();
			command.runner = this;
			command.run = run;
			command.binding = binding;
			command.sequenceId = index;
			command.injectionBinder = _injectionBinder;
			command.commandBinder = this;

			var overrides = new Dictionary<Type, object>();
			var signalData = data as SignalData;
			IEvent evt;
			if (signalData != null)
			{
				command.data = signalData.args;
				evt = new TmEvent(key, signalData.args);
				// Signal arguments go to the command's [Inject] members by their declared types.
				List<Type> types = signalData.signal.GetTypes();
				for (int i = 0; i < types.Count && i < signalData.args.Length; i++)
				{
					if (!overrides.ContainsKey(types[i]))
					{
						overrides[types[i]] = signalData.args[i];
					}
				}
			}
			else
			{
				evt = data as IEvent ?? new TmEvent(key, data);
				command.data = evt;
			}
			overrides[typeof(IEvent)] = evt;

			var injector = (Injector)_injectionBinder.injector;
			injector.InjectInto(command, overrides, null, !command.created);
			command.created = true;

			command.Execute();
			ReleaseCommand(command);
		}

		private Command GetCommand(Type type, CommandBinding binding)
		{
			if (!binding.isPooled)
			{
				return CreateCommand(type);
			}
			Pool pool;
			if (!_pools.TryGetValue(type, out pool))
			{
				pool = new Pool(type, () => CreateCommand(type));
				_pools[type] = pool;
			}
			return (Command)pool.GetInstance();
		}

		private static Command CreateCommand(Type type)
		{
			var command = Activator.CreateInstance(type, true) as Command;
			if (command == null)
			{
				throw new InvalidOperationException("CommandBinder: " + type.FullName + " is not a Command");
			}
			return command;
		}

		/// <summary>
		/// A command that is not retained is done: it goes back to its pool and the next command
		/// of its sequence runs (unless the sequence was stopped). A second release does nothing.
		/// </summary>
		public void ReleaseCommand(ICommand command)
		{
			var cmd = command as Command;
			if (cmd == null || cmd.retain || cmd.finished || cmd.runner != this)
			{
				return;
			}
			cmd.finished = true;
			SequenceRun run = cmd.run;
			int index = cmd.sequenceId;
			CommandBinding binding = cmd.binding;
			cmd.run = null;
			Pool pool;
			if (binding != null && binding.isPooled && _pools.TryGetValue(cmd.GetType(), out pool))
			{
				pool.ReturnInstance(cmd);
			}
			if (run != null && !run.stopped)
			{
				RunStep(run, index + 1);
			}
		}

		/// <summary>Stops the sequence of a command (Fail/Cancel), or every running sequence of a key.</summary>
		public void Stop(object key)
		{
			var cmd = key as Command;
			if (cmd != null)
			{
				if (cmd.run != null)
				{
					cmd.run.stopped = true;
					_activeRuns.Remove(cmd.run);
				}
				return;
			}
			foreach (SequenceRun running in _activeRuns.Where(r => Equals(r.key, key)).ToArray())
			{
				running.stopped = true;
			}
			_activeRuns.RemoveAll(r => r.stopped);
		}

		/// <summary>Called when the context has mapped its bindings: signal keys bound so far are hooked up.</summary>
		internal void ActivateSignals()
		{
			_signalsReady = true;
			foreach (Type type in _pendingSignals.ToArray())
			{
				if (_bindings.ContainsKey(type))
				{
					HookSignal(type);
				}
			}
			_pendingSignals.Clear();
		}

		/// <summary>Called when the context is removed: its commands no longer answer signals or dispatches.</summary>
		internal void Dispose()
		{
			_disposed = true;
			foreach (Type type in _signalHooks.Keys.ToArray())
			{
				UnhookSignal(type);
			}
		}

		private static bool IsSignalKey(object key)
		{
			Type type = key as Type;
			return type != null && typeof(IBaseSignal).IsAssignableFrom(type);
		}

		private void HookSignal(Type type)
		{
			if (_signalHooks.ContainsKey(type))
			{
				return;
			}
			if (_injectionBinder.GetBinding(type) == null)
			{
				_injectionBinder.Bind(type).ToSingleton();
			}
			var signal = (IBaseSignal)_injectionBinder.GetInstance(type);
			Action<IBaseSignal, object[]> handler = (s, args) => ReactTo(type, new SignalData(s, args ?? new object[0]));
			signal.AddBaseListener(handler);
			_signalHooks[type] = new KeyValuePair<IBaseSignal, Action<IBaseSignal, object[]>>(signal, handler);
		}

		private void UnhookSignal(Type type)
		{
			KeyValuePair<IBaseSignal, Action<IBaseSignal, object[]>> hook;
			if (_signalHooks.TryGetValue(type, out hook))
			{
				hook.Key.RemoveBaseListener(hook.Value);
				_signalHooks.Remove(type);
			}
		}

		private sealed class SignalData
		{
			public readonly IBaseSignal signal;
			public readonly object[] args;

			public SignalData(IBaseSignal signal, object[] args)
			{
				this.signal = signal;
				this.args = args;
			}
		}
	}
}
