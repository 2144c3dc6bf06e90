// Replacement for StrangeIoC, written for this project: contexts (Context, CrossContext, MVCSContext), ContextView, ContextKeys and ContextEvent.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.context.api
{
	/// <summary>Names of the bindings every context makes.</summary>
	public enum ContextKeys
	{
		/// <summary>The context itself (IContext).</summary>
		CONTEXT,
		/// <summary>The GameObject of the context's ContextView.</summary>
		CONTEXT_VIEW,
		/// <summary>The context's own IEventDispatcher; its command binder listens to it.</summary>
		CONTEXT_DISPATCHER,
		/// <summary>The IEventDispatcher shared by all contexts; a dispatch on it reaches every live context.</summary>
		CROSS_CONTEXT_DISPATCHER
	}

	public enum ContextEvent
	{
		/// <summary>Fired on the context dispatcher at the end of Start.</summary>
		START
	}

	[Flags]
	public enum ContextStartupFlags
	{
		AUTOMATIC = 0,
		MANUAL_MAPPING = 1,
		MANUAL_LAUNCH = 2
	}

	public interface IContext
	{
		/// <summary>Maps the bindings, takes the views, injects the ContextView and fires ContextEvent.START.</summary>
		IContext Start();
	}
}

namespace strange.extensions.context.impl
{
	using strange.extensions.context.api;

	/// <summary>
	/// The base context. The first context made is the root: it holds the cross-context bindings
	/// and the cross-context dispatcher for every later context, until it is removed or Reset.
	/// </summary>
	public class Context : IContext
	{
		public static IContext firstContext;

		private static readonly List<Context> LiveContexts = new List<Context>();

		protected ContextStartupFlags autoStartup;
		private bool _started;
		private bool _removed;

		public Context()
		{
		}

		public Context(object view, bool autoMapping)
			: this(view, autoMapping ? ContextStartupFlags.MANUAL_MAPPING : ContextStartupFlags.MANUAL_MAPPING | ContextStartupFlags.MANUAL_LAUNCH)
		{
		}

		public Context(object view, ContextStartupFlags flags)
		{
			if (firstContext == null)
			{
				firstContext = this;
			}
			LiveContexts.Add(this);
			_view = view;
			var component = view as Component;
			contextView = component != null ? component.gameObject : view;
			autoStartup = flags;
			addCoreComponents();
			if ((flags & ContextStartupFlags.MANUAL_MAPPING) != ContextStartupFlags.MANUAL_MAPPING)
			{
				Start();
			}
		}

		protected readonly object _view;

		/// <summary>The GameObject of the ContextView the context was made for.</summary>
		public object contextView { get; set; }

		/// <summary>
		/// Forgets the first context and every live context, so the next context made is a new
		/// root with fresh cross-context bindings. For tests that make several apps in one process.
		/// </summary>
		public static void Reset()
		{
			foreach (Context context in LiveContexts.ToArray())
			{
				context.Detach();
			}
			LiveContexts.Clear();
			firstContext = null;
			Injector.ResetInjected();
		}

		public virtual IContext Start()
		{
			if (_started)
			{
				return this;
			}
			_started = true;
			instantiateCoreComponents();
			mapBindings();
			onBindingsMapped();
			postBindings();
			onBindingsPosted();
			if ((autoStartup & ContextStartupFlags.MANUAL_LAUNCH) != ContextStartupFlags.MANUAL_LAUNCH)
			{
				Launch();
			}
			return this;
		}

		public virtual void Launch()
		{
		}

		public virtual void AddView(object view)
		{
		}

		public virtual void RemoveView(object view)
		{
		}

		/// <summary>Called once when the context is removed (its ContextView destroyed). The bindings still answer.</summary>
		public virtual void OnRemove()
		{
		}

		protected virtual void addCoreComponents()
		{
		}

		protected virtual void instantiateCoreComponents()
		{
		}

		protected virtual void mapBindings()
		{
		}

		protected virtual void postBindings()
		{
		}

		// Steps of Start that derived contexts' overrides can't skip.
		internal virtual void onBindingsMapped()
		{
		}

		internal virtual void onBindingsPosted()
		{
		}

		/// <summary>Takes the context out of the live ones, then calls OnRemove.</summary>
		internal void Remove()
		{
			if (_removed)
			{
				return;
			}
			Detach();
			LiveContexts.Remove(this);
			if (firstContext == this)
			{
				firstContext = null;
			}
			OnRemove();
		}

		/// <summary>Stops the context taking part in dispatches; bindings are kept.</summary>
		internal virtual void Detach()
		{
			_removed = true;
		}
	}

	/// <summary>
	/// A context with an injection binder that also sees the cross-context bindings, and the
	/// cross-context dispatcher.
	/// </summary>
	public class CrossContext : Context
	{
		private InjectionBinder _injectionBinder;

		public CrossContext()
		{
		}

		public CrossContext(object view, bool autoMapping)
			: base(view, autoMapping)
		{
		}

		public ICrossContextInjectionBinder injectionBinder
		{
			get { return _injectionBinder; }
		}

		/// <summary>The dispatcher shared by all contexts (ContextKeys.CROSS_CONTEXT_DISPATCHER).</summary>
		public IEventDispatcher crossContextDispatcher { get; private set; }

		protected override void addCoreComponents()
		{
			base.addCoreComponents();
			_injectionBinder = new InjectionBinder();
			var first = firstContext as CrossContext;
			if (first == null || first == this || first._injectionBinder == null)
			{
				// The root context holds the binder of the cross-context bindings.
				_injectionBinder.CrossContextBinder = new InjectionBinder();
				_injectionBinder.Bind<IEventDispatcher>().ToName(ContextKeys.CROSS_CONTEXT_DISPATCHER)
					.ToValue(new EventDispatcher()).CrossContext();
			}
			else
			{
				_injectionBinder.CrossContextBinder = first._injectionBinder.CrossContextBinder;
			}
			crossContextDispatcher = _injectionBinder.GetInstance<IEventDispatcher>(ContextKeys.CROSS_CONTEXT_DISPATCHER);
			_injectionBinder.Bind<IInjectionBinder>().Bind<ICrossContextInjectionBinder>().ToValue(_injectionBinder);
			_injectionBinder.Bind<IContext>().ToName(ContextKeys.CONTEXT).ToValue(this);
		}
	}

	/// <summary>
	/// The context the game's contexts derive from: injection, command and mediation binders and
	/// the context dispatcher, all usable from the derived constructor on.
	/// </summary>
	public class MVCSContext : CrossContext
	{
		private readonly List<View> _viewCache = new List<View>();
		private bool _mediationReady;
		private EventDispatcher _dispatcher;
		private CommandBinder _commandBinder;
		private MediationBinder _mediationBinder;

		public MVCSContext()
		{
		}

		public MVCSContext(MonoBehaviour view, bool autoMapping)
			: base(view, autoMapping)
		{
		}

		public ICommandBinder commandBinder
		{
			get { return _commandBinder; }
		}

		public IMediationBinder mediationBinder
		{
			get { return _mediationBinder; }
		}

		protected override void addCoreComponents()
		{
			base.addCoreComponents();
			var binder = (InjectionBinder)injectionBinder;
			_dispatcher = new EventDispatcher();
			_commandBinder = new CommandBinder(binder, _dispatcher);
			_mediationBinder = new MediationBinder(this);
			_dispatcher.AddTriggerable(_commandBinder);
			var cross = crossContextDispatcher as EventDispatcher;
			if (cross != null)
			{
				cross.AddTriggerable(_dispatcher);
			}

			binder.Bind<IEventDispatcher>().ToName(ContextKeys.CONTEXT_DISPATCHER).ToValue(_dispatcher);
			binder.Bind<ICommandBinder>().ToValue(_commandBinder);
			binder.Bind<IMediationBinder>().ToValue(_mediationBinder);
			var view = _view as Component;
			if (view != null)
			{
				binder.Bind<GameObject>().ToName(ContextKeys.CONTEXT_VIEW).ToValue(view.gameObject);
			}
		}

		internal override void onBindingsMapped()
		{
			_commandBinder.ActivateSignals();
		}

		/// <summary>Takes the views that registered before the start and those under the ContextView.</summary>
		protected override void postBindings()
		{
			base.postBindings();
			MediateWaitingViews();
		}

		/// <summary>The ContextView is injected (and its [PostConstruct] run) once the bindings exist.</summary>
		internal override void onBindingsPosted()
		{
			MediateWaitingViews();
			object view = _view;
			if (view != null && Injector.MarkInjected(view))
			{
				((Injector)injectionBinder.injector).InjectInto(view, null, null);
			}
		}

		private void MediateWaitingViews()
		{
			if (_mediationReady)
			{
				return;
			}
			_mediationReady = true;
			View[] cached = _viewCache.ToArray();
			_viewCache.Clear();
			foreach (View view in cached)
			{
				if (view != null)
				{
					_mediationBinder.Mediate(view);
				}
			}
			var root = _view as Component;
			if (root == null)
			{
				return;
			}
			View[] views = root.GetComponentsInChildren<View>(true);
			for (int i = views.Length - 1; i >= 0; i--)
			{
				View view = views[i];
				if (view != null && !view.registeredWithContext && ContextView.FindNearest(view.transform) == root)
				{
					_mediationBinder.Mediate(view);
				}
			}
		}

		/// <summary>Fires ContextEvent.START on the context dispatcher.</summary>
		public override void Launch()
		{
			_dispatcher.Dispatch(ContextEvent.START);
		}

		/// <summary>A view registering: mediated now, or kept until the context starts.</summary>
		public override void AddView(object view)
		{
			var v = view as View;
			if (v == null)
			{
				return;
			}
			v.registeredWithContext = true;
			v.registeredContext = this;
			if (_mediationReady)
			{
				_mediationBinder.Mediate(v);
			}
			else if (!_viewCache.Contains(v))
			{
				_viewCache.Add(v);
			}
		}

		public override void RemoveView(object view)
		{
			var v = view as View;
			if (v == null)
			{
				return;
			}
			_viewCache.Remove(v);
			_mediationBinder.Unmediate(v);
		}

		internal override void Detach()
		{
			base.Detach();
			var cross = crossContextDispatcher as EventDispatcher;
			if (cross != null)
			{
				cross.RemoveTriggerable(_dispatcher);
			}
			_commandBinder.Dispose();
		}
	}

	/// <summary>
	/// The MonoBehaviour at the root of a context's hierarchy. Its subclass makes the context in
	/// Awake (context = new XContext(this, true); context.Start()); destroying it removes the context.
	/// </summary>
	public class ContextView : MonoBehaviour
	{
		public IContext context { get; set; }

		protected virtual void Awake()
		{
		}

		protected virtual void OnDestroy()
		{
			var c = context as Context;
			if (c != null)
			{
				c.Remove();
			}
		}

		/// <summary>The nearest ContextView on the transform or up its parents; null when there is none.</summary>
		public static ContextView FindNearest(Transform start)
		{
			for (Transform t = start; t != null; t = t.parent)
			{
				var view = t.GetComponent<ContextView>();
				if (view != null)
				{
					return view;
				}
			}
			return null;
		}
	}
}
