/*
 * Sends a Facebook app request built from the Settings object in the event data, and keeps the
 * command retained until the SDK callback. OnRequestSent casts the same event data again, passes
 * the result to the caller's callback and then releases.
 */
using System.Collections.Generic;
using Facebook.Unity;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.social.facebook
{
    public class FbSendNotificationCommand : EventCommand
    {
        public override void Execute()
        {
            Retain();
            // The event data must be a Settings instance, or this cast throws.
            var settings = (Settings) evt.data;
            var filters = settings.Filters;
            var data = settings.Data;
            FB.AppRequest(
                message: settings.Message, to: settings.To, filters: filters, excludeIds: settings.ExcludeIds,
                data: data, title: settings.Title, callback: OnRequestSent);
        }

        private void OnRequestSent(IAppRequestResult result)
        {
            var settings = (Settings) evt.data;
            settings.Callback(result);
            Release();
        }

        /// <summary>
        /// Holds the message, title, data, recipients, filters and excluded ids for FB.AppRequest,
        /// plus the callback that receives the result. Filters, excluded ids and the recipient
        /// limit are optional and default to null.
        /// </summary>
        public class Settings
        {
            public Facebook.Unity.FacebookDelegate<IAppRequestResult> Callback;
            public string Data;
            public IEnumerable<object> Filters;
            public IEnumerable<string> ExcludeIds;
            public int? MaxRecipients;
            public string Message;
            public string Title;
            public IEnumerable<string> To;

            public Settings(string message, string title, string data,
                Facebook.Unity.FacebookDelegate<IAppRequestResult> callback,
                IEnumerable<string> to, IEnumerable<object> filters = null,
                IEnumerable<string> excludeIds = null, int? maxRecipients = null)
            {
                To = to; Filters = filters;
                ExcludeIds = excludeIds; MaxRecipients = maxRecipients;
                Message = message; Title = title; Data = data; Callback = callback;
            }
        }
    }
}
