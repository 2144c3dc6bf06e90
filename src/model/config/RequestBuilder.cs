/*
 * Base for the per-service URL builders. A subclass supplies its service and a map from request
 * kind to path suffix. CreateRequest joins the service endpoint with the suffix and stores the
 * result, and Build returns it, so the two must be called in that order on the same instance.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.util;

namespace com.telrania.dice.legends.model.config
{
	public abstract class RequestBuilder<TRequest> : com.telrania.dice.legends.service.network.requsetbuilder.IRequestBuidler<TRequest>
	{
		readonly IDictionary<TRequest, String> _suffixMap;
		readonly Service _service;
		private string _request;

		protected RequestBuilder(Service service, IDictionary<TRequest, String> suffixMap)
		{
			_suffixMap = suffixMap;
			_service = service;
		}

		public com.telrania.dice.legends.service.network.requsetbuilder.IRequestBuidler<TRequest> CreateRequest(TRequest requestType)
		{
			string suffix;
			// An unmapped kind throws before _request changes, so Build still returns the previous
			// URL.
			if (!_suffixMap.TryGetValue(requestType, out suffix))
			{
				throw new NotSupportedException(String.Format("Unsupported request: {0}", requestType));
			}

			var serviceEndPoint = RuntimeConfig.NetworkConfig.GetServiceEndPoint(_service);
			_request = UrlUtil.Combine(serviceEndPoint, suffix);

			return this;
		}

		public string Build()
		{
			return _request;
		}
	}
}
