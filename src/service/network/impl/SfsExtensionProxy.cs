using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Requests;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.util;

namespace com.telrania.dice.legends.service.network.impl
{
	/// <summary>
	/// Request proxy of one server extension: requests go out as extension requests whose command
	/// is the ServiceType name, and each response goes to the handlers added for its body type.
	/// A handler added with a request uuid runs only for the response carrying that uuid; a
	/// handler added once is removed before it runs.
	/// </summary>
	public class SfsExtensionProxy : ISfsExtensionProxy
	{
		private class Handler
		{
			public Delegate Key;
			public Action<SerializableSFSType> Invoke;
			public string RequestUuid;
			public bool Once;
		}

		private readonly IDictionary<Type, List<Handler>> _handlers = new Dictionary<Type, List<Handler>>();

		public SfsExtensionProxy(ServiceType service)
		{
			Service = service;
		}

		public ServiceType Service { get; private set; }

		/// <summary>
		/// The extension command: the ServiceType name, which the server answers with.
		/// </summary>
		public string Command
		{
			get { return Service.ToString(); }
		}

		public IRequest CreateRequest<T>(ISFSObject parameters, Room room) where T : SerializableSFSType
		{
			return new ExtensionRequest(Command, parameters, room);
		}

		/// <summary>
		/// A response no handler takes is logged and dropped.
		/// </summary>
		public void HandleResponse(SerializableSFSType response, string requestGuid)
		{
			if (response == null)
			{
				DlLogger.LogWarning(DlLogger.LogCategory.Sfs, Command + ": response without a body, uuid " + requestGuid);
				return;
			}

			List<Handler> handlers;
			if (!_handlers.TryGetValue(response.GetType(), out handlers))
			{
				DlLogger.LogInfo(DlLogger.LogCategory.Sfs, Command + ": no handler for " + response.GetType().Name);
				return;
			}

			var matching = handlers
				.Where(h => h.RequestUuid == null || h.RequestUuid == requestGuid)
				.ToList();
			foreach (var handler in matching.Where(h => h.Once))
			{
				handlers.Remove(handler);
			}
			if (matching.Count == 0)
			{
				DlLogger.LogInfo(DlLogger.LogCategory.Sfs, Command + ": no handler for " + response.GetType().Name + " with uuid " + requestGuid);
			}
			foreach (var handler in matching)
			{
				handler.Invoke(response);
			}
		}

		public void AddResponseHandler(Type messageType, Action<SerializableSFSType> handler, string requestUuid, bool once)
		{
			Add(messageType, handler, handler, requestUuid, once);
		}

		public void RemoveResponseHandler(Type messageType, Action<SerializableSFSType> handler, string requestUuid)
		{
			Remove(messageType, handler, requestUuid);
		}

		public void AddResponseHandler<T>(Action<T> handler, string requestUuid, bool once) where T : SerializableSFSType
		{
			Add(typeof(T), handler, response => handler((T)response), requestUuid, once);
		}

		public void RemoveResponseHandler<T>(Action<T> handler, string requestUuid) where T : SerializableSFSType
		{
			Remove(typeof(T), handler, requestUuid);
		}

		private void Add(Type messageType, Delegate key, Action<SerializableSFSType> invoke, string requestUuid, bool once)
		{
			List<Handler> handlers;
			if (!_handlers.TryGetValue(messageType, out handlers))
			{
				handlers = new List<Handler>();
				_handlers[messageType] = handlers;
			}
			handlers.Add(new Handler { Key = key, Invoke = invoke, RequestUuid = requestUuid, Once = once });
		}

		/// <summary>
		/// Removes the first handler added with the same type, delegate and uuid.
		/// </summary>
		private void Remove(Type messageType, Delegate key, string requestUuid)
		{
			List<Handler> handlers;
			if (!_handlers.TryGetValue(messageType, out handlers))
			{
				return;
			}
			var found = handlers.FirstOrDefault(h => Equals(h.Key, key) && h.RequestUuid == requestUuid);
			if (found != null)
			{
				handlers.Remove(found);
			}
		}
	}
}
