/*
 * Posts an Open Graph action to the Facebook Graph API. The posted object is a link to the
 * configured backend, with the story path, user name and game title in the link. OgActionObject
 * gets the story path from a fixed table keyed by action and object. The result handler logs the
 * outcome, marks the command failed on cancellation or error, and releases in either case.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.command.impl;
using com.telrania.dice.legends.model.config;

namespace com.telrania.dice.legends.controller.social.facebook
{
    public class FbShareOgCommand : EventCommand
    {
        public override void Execute()
        {
            var ogData = (OgActionObject)evt.data;

            var backend = RuntimeConfig.NetworkConfig.GetSocialVariable<string>(SocialVariables.OgBackendUrl);
            Retain();

            // Example: backend B, story jackpot_winner, user u1 and a null title give
            // Bjackpot_winner?user_name=u1&game_title=, because string.Format writes null as
            // empty. EscapeUriString then escapes the whole string.
            var link = Uri.EscapeUriString(string.Format("{0}{1}?user_name={2}&game_title={3}", backend,
                ogData.OgStory, ogData.UserName, ogData.GameTitle));
            // The query maps the object type to this link and marks the share as explicitly
            // shared.
            var query = new Dictionary<string, string> {{ogData.OgObject, link}, {"fb:explicitly_shared", "true"}};
            Facebook.Unity.FB.API(ogData.OgAction, Facebook.Unity.HttpMethod.POST, OnShared, query);
        }

        private void OnShared(Facebook.Unity.IGraphResult result)
        {
            if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
            {
                Debug.LogError(string.Format("OgSharing Error: {0}, {1}, {2}", result.Cancelled, result.Error, result.RawResult));
                Fail();
            }
            else
            {
                Debug.Log(string.Format("OgSharing Success: {0}", result.RawResult));
            }
            Release();
        }

        public class OgActionObject
        {
            public OgActionObject(string ogAction, string ogObject, string userName, string gameTitle = null)
            {
                OgAction = ogAction;
                OgObject = ogObject;
                string ogStory;
                // For example, ("/me/dicelegends:won", "jackpot") maps to jackpot_winner. A pair
                // that is not in OgUrls gives an empty story, so the link then goes straight from
                // the backend to the query.
                OgStory = OgUrls.TryGetValue(new KeyValuePair<string, string>(OgAction, OgObject), out ogStory) ? ogStory : string.Empty;
                UserName = userName;
                GameTitle = gameTitle;
            }

            private static readonly Dictionary<KeyValuePair<string, string>, string> OgUrls =
                new Dictionary<KeyValuePair<string, string>, string>
                {
                    {new KeyValuePair<string, string>("/me/dicelegends:won", "tournament"), "tournament_win_1_place"},
                    {new KeyValuePair<string, string>("/me/dicelegends:won", "jackpot"), "jackpot_winner"},
                    {new KeyValuePair<string, string>("/me/dicelegends:won", "head_to_head"), "head_winner"}
                };

            public string OgAction { get; private set; }

            public string OgObject { get; private set; }

            public string OgStory { get; private set; }

            public string UserName { get; private set; }

            public string GameTitle { get; private set; }
        }
    }
}
