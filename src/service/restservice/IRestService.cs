/*
 * HTTP calls built on Unity's WWW type. GET works with a URL alone, with query parameters, or with
 * parameters and headers. POST works with form data or with a raw byte body, each with or without
 * headers. Every overload hands the WWW object to a completion callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.telrania.dice.legends.service.restservice
{
    public interface IRestService
    {
        void Get(string url, Action<WWW> complete);

        void Get(string url,
            IDictionary<string, object> parameters,
            Action<WWW> complete);

        void Get(string url,
            IDictionary<string, object> parameters,
            IDictionary<string, string> headers,
            Action<WWW> complete);

        void Post(string url,
            IDictionary<string, object> formData,
            Action<WWW> complete);

        void Post(string url,
            IDictionary<string, object> formData,
            IDictionary<string, string> headers,
            Action<WWW> complete);

        void Post(string url, byte[] body,
            Action<WWW> complete);

        /// <summary>
        /// Takes headers as a concrete Dictionary, while the other header-taking overloads accept
        /// any IDictionary.
        /// </summary>
        void Post(string url, byte[] body,
            Dictionary<string, string> headers,
            Action<WWW> complete);
    }
}
