/*
 * Sends HTTP requests with Unity's WWW and reports each finished request to a callback from a
 * coroutine started on the injected ICoroutineManager. GET overloads build a query string from a
 * parameter dictionary. POST overloads send either form fields, serializing values that are not
 * strings to JSON, or a raw byte body with optional headers. Every path ends in
 * WaitLoadingComplete, which waits for the download and logs exceptions thrown by the callback.
 */
using com.telrania.dice.legends.model.serialization;
using com.telrania.dice.legends.util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.telrania.dice.legends.service.restservice
{
    public class RestService : IRestService
    {
        [Inject]
        public ICoroutineManager Root { get; set; }
        [Inject(SerializationType.Json)]
        public ITextSerializer Serializer { get; set; }

        public void Get(string url, Action<UnityEngine.WWW> complete)
        {
            var www = new WWW(url);
            Root.StartCoroutine(WaitLoadingComplete(www, complete));
        }

        public void Get(string url, IDictionary<string, object> parameters, Action<WWW> complete)
        {
            var www = new WWW(FormatUrl(url, parameters));
            Root.StartCoroutine(WaitLoadingComplete(www, complete));
        }


        public void Get(string url, IDictionary<string, object> parameters, IDictionary<string, string> headers, Action<WWW> complete)
        {
            var resultUrl = FormatUrl(url, parameters);
            // WWW takes a concrete Dictionary, so any other IDictionary is copied.
            var resultHeaders = headers as Dictionary<string, string> ?? headers.ToDictionary(h => h.Key, h => h.Value);
            var www = new WWW(resultUrl, null, resultHeaders);
            Root.StartCoroutine(WaitLoadingComplete(www, complete));
        }

        public void Post(string url, IDictionary<string, object> formData, Action<WWW> complete)
        {
            if (formData == null)
                throw new ArgumentNullException("formData", "Use get request for this task");

            var postForm = new WWWForm();
            foreach (var di in formData)
            {
                postForm.AddField(di.Key, di.Value as string ?? Serializer.SerializeObject(di.Value));
            }

            // Sends the form's encoded body with the form's own headers.
            Post(url, postForm.data, postForm.headers, complete);
        }

        public void Post(string url, IDictionary<string, object> formData, IDictionary<string, string> headers, Action<WWW> complete)
        {
            if (formData == null)
                throw new ArgumentNullException("formData", "Use get request for this task");
            // Without extra headers this is the plain form post.
            if (headers == null)
            {
                Post(url, formData, complete);
                return;
            }

            var postForm = new WWWForm();

            foreach (var di in formData)
            {
                postForm.AddField(di.Key, di.Value as string ?? Serializer.SerializeObject(di.Value));
            }

            var h = postForm.headers;
            // A caller header replaces a form header of the same name.
            foreach (var di in headers)
            {
                if (h.ContainsKey(di.Key))
                    h[di.Key] = di.Value;
                else
                    h.Add(di.Key, di.Value);
            }

            Post(url, postForm.data, h, complete);
        }

        public void Post(string url, byte[] body, Action<WWW> complete)
        {
            Post(url, body, null, complete);
        }

        public void Post(string url, byte[] body, Dictionary<string, string> headers, Action<WWW> complete)
        {
            if (body == null)
                throw new ArgumentNullException("body", "Use get request for this task");

            var postForm = new WWWForm();
            // With no headers, a fresh WWWForm's default headers are used.
            var h = headers == null ? postForm.headers : headers;
            var www = new WWW(url, body, h);
            Root.StartCoroutine(WaitLoadingComplete(www, complete));
        }

        static private IEnumerator WaitLoadingComplete(WWW www, Action<WWW> complete)
        {
            // Yielding the WWW suspends until the request ends, on success or error.
            yield return www;

            try
            {
                complete(www);
            }
            catch (Exception e)
            {
                DlLogger.LogException(e);
            }
        }

        private string FormatUrl(string url, IDictionary<string, object> parameters)
        {
            if (parameters == null)
            {
                return url;
            }

            // Each pair is appended as "&key=value", then "?&" is collapsed: url "u" with {a: "1",
            // b: "2"} becomes "u?&a=1&b=2" and then "u?a=1&b=2". An empty dictionary leaves "u?".
            var result = parameters.Aggregate(url + "?", (c, a) => string.Format("{0}&{1}={2}", c, WWW.EscapeURL(a.Key), WWW.EscapeURL(a.Value as string ?? Serializer.SerializeObject(a.Value))));
            result = result.Replace("?&", "?");
            DlLogger.LogInfo(DlLogger.LogCategory.Main, "RestService request url: " + result);
            return result;
        }
    }
}
