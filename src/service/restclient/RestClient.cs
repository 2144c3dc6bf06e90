/*
 * Wraps IRestService calls for a JSON API so every request carries the current user's userId and
 * sessionId, in the parameters, the form fields or the URL query. A body is sent as form fields
 * when given as a dictionary, as-is when given as a string, and as serialized JSON otherwise.
 * Responses are deserialized into TResponse before reaching the caller's handler. Requests finish
 * later on coroutines, and the handler gets null when a request failed.
 */
using System;
using com.telrania.dice.legends.model.serialization;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.restservice;
using com.telrania.dice.legends.util;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace com.telrania.dice.legends.service.restclient
{
    public class RestClient : IRestClient
    {
        [Inject]
        public ICoroutineManager Root { get; set; }
        [Inject(SerializationType.Json)]
        public ITextSerializer Serializer { get; set; }
        [Inject]
        public IUserModel UserModel { get; set; }
        [Inject]
        public IRestService RestService { get; set; }

        /// <summary>
        /// Sent with every request except the two-argument form post, which uses the form's own
        /// headers.
        /// </summary>
        private readonly Dictionary<string, string> _defaultHeaders = new Dictionary<string, string>
        {
            {"Content-Type", "application/json"},
            {"Accept", "application/json"},
            {"Cache-Control", "no-cache"}
        };

        /// <summary>
        /// Session values are added to the given dictionary, which is changed in place when not
        /// null, and RestService turns the whole set into query parameters. The log line runs after
        /// the request is queued.
        /// </summary>
        public void Get<TResponse>(string url, IDictionary<string, object> parameters, Action<TResponse> responseHandler) where TResponse : class
        {
            RestService.Get(url, AddSessionParameters(parameters), _defaultHeaders, www =>
            {
                CoroutineCallback(www, responseHandler);
            });
			DlLogger.LogInfo(DlLogger.LogCategory.Application, (string.Format("Trying to do typed Get Request: {0}, {1}, {2}", url, parameters, _defaultHeaders)));
        }

        public void Post<TResponse>(string url, object request, Action<TResponse> responseHandler) where TResponse : class
        {
            if (request == null)
                throw new ArgumentNullException("request", "Use get request for this task");

            var parameters = request as IDictionary<string, object>;
            if (parameters != null)
            {
                // Session values go into both the form fields and the query string below.
                parameters = AddSessionParameters(parameters);
                DlLogger.LogInfo(DlLogger.LogCategory.Application, (string.Format("Trying to do formData Post: {0}", parameters.Aggregate(url + " -> ", (c, a) => string.Format("{0}[{1}={2}];", c, a.Key, a.Value as string ?? Serializer.SerializeObject(a.Value))))));
                // No headers are passed, so the WWWForm's default headers are used.
                RestService.Post(GetUrlWithSessionParameters(url), parameters, www =>
                {
                    CoroutineCallback(www, responseHandler);
                });
            }
            else
            {
                // A string is sent unchanged, so a caller can pass prebuilt JSON; any other object
                // is serialized first, then encoded as UTF-8.
                string rawRequest = request as string ?? Serializer.SerializeObject(request);
                DlLogger.LogInfo(DlLogger.LogCategory.Application, (string.Format("Trying to do Object Post: {0}, {1}", url, rawRequest)));
                RestService.Post(GetUrlWithSessionParameters(url), Encoding.UTF8.GetBytes(rawRequest), _defaultHeaders, www =>
                {
                    CoroutineCallback(www, responseHandler);
                });
            }
        }

        /// <summary>
        /// Here parameters go into the query string after userId and sessionId, while request forms
        /// the body. The form branch also passes the default JSON headers, which RestService lays
        /// over the form's headers.
        /// </summary>
        public void Post<TResponse>(string url, IDictionary<string, object> parameters, object request, Action<TResponse> responseHandler) where TResponse : class
        {
            if (request == null)
                throw new ArgumentNullException("request", "Use get request for this task");

            var requestParameters = request as IDictionary<string, object>;
            if (requestParameters != null)
            {
                requestParameters = AddSessionParameters(requestParameters);
                DlLogger.LogInfo(DlLogger.LogCategory.Application, (string.Format("Trying to do formData Post: {0}", requestParameters.Aggregate(url + " -> ", (c, a) => string.Format("{0}[{1}={2}];", c, a.Key, a.Value as string ?? Serializer.SerializeObject(a.Value))))));
                RestService.Post(FormatUrl(url, parameters), requestParameters, _defaultHeaders, www =>
                {
                    CoroutineCallback(www, responseHandler);
                });
            }
            else
            {
                string rawRequest = request as string ?? Serializer.SerializeObject(request);
                DlLogger.LogInfo(DlLogger.LogCategory.Application, (string.Format("Trying to do Object Post: {0}, {1}", url, rawRequest)));
                RestService.Post(FormatUrl(url, parameters), Encoding.UTF8.GetBytes(rawRequest), _defaultHeaders, www =>
                {
                    CoroutineCallback(www, responseHandler);
                });
            }
        }

        /// <summary>
        /// A transport error gives a null response and an error log, and the handler is still
        /// called, so it must accept null. Handler exceptions are logged here. A failure inside
        /// DeserializeObject is not caught here: it reaches RestService's catch, and the handler is
        /// not called.
        /// </summary>
        private void CoroutineCallback<TResponse>(WWW www, Action<TResponse> complete) where TResponse : class
        {
            TResponse response;
            if (string.IsNullOrEmpty(www.error))
            {
                response = Serializer.DeserializeObject<TResponse>(www.text);
            }
            else
            {
                response = null;
                DlLogger.LogError(www.error + " -> " + www.url + "\n" + www.text);
            }

            try
            {
                complete(response);
            }
            catch (Exception e)
            {
                DlLogger.LogError("Exception was thrown from response handler. Request: " + www.url);
                DlLogger.LogException(e);
            }
        }

        /// <summary>
        /// Changes and returns the caller's dictionary when one is given; for a Dictionary that
        /// already holds userId or sessionId, Add throws ArgumentException.
        /// </summary>
        private IDictionary<string, object> AddSessionParameters(IDictionary<string, object> parameters)
        {
            IDictionary<string, object> result = parameters ?? new Dictionary<string, object>();
            result.Add("userId", UserModel.UserId);
            result.Add("sessionId", UserModel.SessionId);
            return result;
        }

        private string GetUrlWithSessionParameters(string url)
        {
            // The session values are inserted without URL escaping.
            return string.Format("{0}?userId={1}&sessionId={2}", url, UserModel.UserId, UserModel.SessionId);
        }

        private string FormatUrl(string url, IDictionary<string, object> parameters)
        {
            var result = GetUrlWithSessionParameters(url);
            if (parameters == null)
            {
                return result;
            }
            // Example: url "api/x", UserId 5, SessionId "s" and parameters {mode: "a"} give
            // "api/x?userId=5&sessionId=s&mode=a". Values that are not strings are JSON-serialized
            // before escaping.
            result = parameters.Aggregate(result, (c, a) => string.Format("{0}&{1}={2}", c, WWW.EscapeURL(a.Key), WWW.EscapeURL(a.Value as string ?? Serializer.SerializeObject(a.Value))));
            result = result.Replace("?&", "?");
            DlLogger.LogInfo(DlLogger.LogCategory.Main, "RestService request url: " + result);
            return result;
        }
    }
}
