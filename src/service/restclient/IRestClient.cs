/*
 * REST calls with typed responses: GET with a parameter dictionary, and POST with a request
 * object, either on its own or with a parameter dictionary. Each call delivers a response of a
 * reference type to a callback.
 */
using System;
using System.Collections.Generic;

namespace com.telrania.dice.legends.service.restclient {
    
    public interface IRestClient {
        void Get<TResponse>(string url, IDictionary<string, object> parameters, Action<TResponse> responseHandler) where TResponse : class;
        void Post<TResponse>(string url, object request, Action<TResponse> responseHandler) where TResponse : class;
        void Post<TResponse>(string url, IDictionary<string, object> parameters, object request, Action<TResponse> responseHandler) where TResponse : class;
    }

}
