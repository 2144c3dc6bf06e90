// Replacement for StrangeIoC, written for this project: views, mediators and the mediation binder (a view registers with its context, which injects it and creates its mediators).
using System;
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.impl;
using strange.framework.api;
using UnityEngine;

namespace strange.extensions.mediation.api
{
	/// <summary>The mediators made for a view type (and the type they see the view as, if any).</summary>
	public interface IMediationBinding : IBinding
	{
		IMediationBinding To<T>();
		IMediationBinding ToMediator<T>();
		IMediationBinding ToAbstraction<T>();
	}

	public interface IMediationBinder
	{
		IMediationBinding Bind<T>();
	}
}

namespace strange.extensions.mediation.impl
{
	using strange.extensions.context.impl;
	using strange.extensions.mediation.api;

	/// <summary>
	/// A view. When it wakes it registers with the context of the nearest ContextView up its
	/// hierarchy (or, from Start, the first context when there is none); that context injects it and makes its
	/// mediators. When it is destroyed its mediators get OnRemove.
	/// </summary>
	public class View : MonoBehaviour
	{
		// The context the view registered with, and the mediators made for it.
		internal Context registeredContext;
		internal readonly List<Mediator> mediators = new List<Mediator>();

		public bool registeredWithContext { get; set; }

		public virtual bool autoRegisterWithContext
		{
			get { return true; }
		}

		protected virtual void Awake()
		{
			if (autoRegisterWithContext && !registeredWithContext)
			{
				bubbleToContext(this, true, false);
			}
		}

		protected virtual void Start()
		{
			if (autoRegisterWithContext && !registeredWithContext)
			{
				bubbleToContext(this, true, true);
			}
		}

		protected virtual void OnDestroy()
		{
			bubbleToContext(this, false, false);
		}

		/// <summary>
		/// Adds the view to its context, or removes it. A view under no ContextView, or under one
		/// whose context does not exist yet, waits: that context takes it when it starts, or the
		/// view tries again in Start (finalTry), then falling back on the first context.
		/// </summary>
		protected virtual void bubbleToContext(MonoBehaviour view, bool toAdd, bool finalTry)
		{
			if (!toAdd)
			{
				if (registeredContext != null)
				{
					registeredContext.RemoveView(this);
				}
				return;
			}
			ContextView contextView = ContextView.FindNearest(transform);
			if (contextView != null && contextView.context is Context)
			{
				((Context)contextView.context).AddView(this);
				return;
			}
			if (!finalTry)
			{
				return;
			}
			var first = Context.firstContext as Context;
			if (first != null)
			{
				first.AddView(this);
			}
		}
	}

	/// <summary>A view's mediator: a component added beside the view, injected, then OnRegister.</summary>
	public class Mediator : MonoBehaviour
	{
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		public virtual void PreRegister()
		{
		}

		public virtual void OnRegister()
		{
		}

		public virtual void OnRemove()
		{
		}
	}

	/// <summary>A mediator with the context dispatcher.</summary>
	public class EventMediator : Mediator
	{
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }
	}

	public class MediationBinding : IMediationBinding
	{
		private readonly List<Type> _mediators = new List<Type>();

		internal MediationBinding(Type viewType)
		{
			key = viewType;
		}

		public object key { get; private set; }

		public object value
		{
			get { return mediators; }
		}

		public Type abstraction { get; private set; }

		public Type[] mediators
		{
			get { return _mediators.ToArray(); }
		}

		public IMediationBinding To<T>()
		{
			return ToMediator(typeof(T));
		}

		public IMediationBinding ToMediator<T>()
		{
			return ToMediator(typeof(T));
		}

		public IMediationBinding ToMediator(Type mediatorType)
		{
			if (mediatorType == null || !typeof(Mediator).IsAssignableFrom(mediatorType))
			{
				throw new ArgumentException("MediationBinding: " + mediatorType + " is not a Mediator (bound to view " + key + ")");
			}
			if (!_mediators.Contains(mediatorType))
			{
				_mediators.Add(mediatorType);
			}
			return this;
		}

		public IMediationBinding ToAbstraction<T>()
		{
			return ToAbstraction(typeof(T));
		}

		/// <summary>The type the mediator's [Inject] member for the view is declared as.</summary>
		public IMediationBinding ToAbstraction(Type type)
		{
			if (type == null || !type.IsAssignableFrom((Type)key))
			{
				throw new ArgumentException("MediationBinding: view " + key + " is not a " + type);
			}
			abstraction = type;
			return this;
		}
	}

	/// <summary>A context's mediation binder: view type to mediator types.</summary>
	public class MediationBinder : IMediationBinder
	{
		private readonly Dictionary<Type, MediationBinding> _bindings = new Dictionary<Type, MediationBinding>();
		private readonly CrossContext _context;

		public MediationBinder(CrossContext context)
		{
			_context = context;
		}

		public IMediationBinding Bind<T>()
		{
			return Bind(typeof(T));
		}

		public IMediationBinding Bind(Type viewType)
		{
			var binding = new MediationBinding(viewType);
			_bindings[viewType] = binding;
			return binding;
		}

		/// <summary>
		/// Takes a registered view: first the views below it that have not registered (inactive ones
		/// too, last first), then the view itself is injected and its bound mediators are made.
		/// </summary>
		internal void Mediate(View view)
		{
			view.registeredWithContext = true;
			view.registeredContext = _context;
			View[] children = view.GetComponentsInChildren<View>(true);
			ContextView owner = ContextView.FindNearest(view.transform);
			for (int i = children.Length - 1; i >= 0; i--)
			{
				View child = children[i];
				if (child == null || ReferenceEquals(child, view) || child.registeredWithContext)
				{
					continue;
				}
				// A view below another ContextView belongs to that context.
				if (ContextView.FindNearest(child.transform) != owner)
				{
					continue;
				}
				Mediate(child);
			}

			var injector = (Injector)_context.injectionBinder.injector;
			if (Injector.MarkInjected(view))
			{
				injector.InjectInto(view, null, null);
			}
			MapMediators(view, injector);
		}

		private void MapMediators(View view, Injector injector)
		{
			Type viewType = view.GetType();
			MediationBinding binding;
			if (!_bindings.TryGetValue(viewType, out binding))
			{
				return;
			}
			foreach (Type mediatorType in binding.mediators)
			{
				var mediator = (Mediator)view.gameObject.AddComponent(mediatorType);
				if (mediator == null)
				{
					continue;
				}
				// The view is handed to the mediator as its own type (and as its abstraction).
				var overrides = new Dictionary<Type, object>();
				overrides[viewType] = view;
				if (binding.abstraction != null)
				{
					overrides[binding.abstraction] = view;
				}
				Injector.MarkInjected(mediator);
				injector.InjectInto(mediator, overrides, view);
				view.mediators.Add(mediator);
				mediator.PreRegister();
				mediator.OnRegister();
			}
		}

		internal void Unmediate(View view)
		{
			Mediator[] mediators = view.mediators.ToArray();
			view.mediators.Clear();
			foreach (Mediator mediator in mediators)
			{
				mediator.OnRemove();
			}
		}
	}
}
