/*
 * Reads the pending deep link once, clears it, and turns its query part into a dictionary of known
 * keys and string values, skipping anything it cannot parse.
 */
using System;
using com.telrania.dice.legends.util;
using System.Collections.Generic;

namespace com.telrania.dice.legends.service.deeplink
{
    public class DeepLinkService : IDeepLinkService
    {
        public IDictionary<KnownDeepLinkKey,string> ReceivedDeepLinkParameters { get; private set; }

        public void ParseDeepLinkParameters()
        {
            // A new dictionary on every call. Because the stored link is cleared right after
            // reading, a second call finds no link unless a new one was stored.
            ReceivedDeepLinkParameters = new Dictionary<KnownDeepLinkKey,string>();

            var link = BackgrounService.GetDeepLinkData();
            BackgrounService.ClearDeepLinkData();

            DlLogger.LogInfo(DlLogger.LogCategory.Application, "DeepLinkService startingUrl: " + link);

            if(String.IsNullOrEmpty(link))
            {
                return;
            }

            // Only the text between the first and the second '?' is parsed. A link without '?'
            // gives no parameters.
            string[] argumentSplit = link.Split('?');
            if(argumentSplit.Length < 2)
            {
                return;
            }

            var argumentList = argumentSplit[1].Split('&');
            foreach(var arg in argumentList)
            {
                // Only the first two pieces are used, so "key=a=b" stores "a". Values are not
                // URL-decoded.
                var argStringSplit = arg.Split('=');
                if(argStringSplit.Length < 2)
                {
                    DlLogger.LogWarning(DlLogger.LogCategory.Application, "Application received malformed deepLink Parameter: " + arg);
                    continue;
                }

                // Enum.Parse is case-sensitive here, so a key whose case differs from the member
                // name is logged as unknown.
                try
                {
                    DlLogger.LogInfo(DlLogger.LogCategory.Application, String.Format("Application received deepLink Parameter: {0} -> {1}", argStringSplit[0], argStringSplit[1]));
                    // Unknown keys and duplicates throw ArgumentException and are logged below. A
                    // pair without "=" is logged and skipped before reaching this point.
                    ReceivedDeepLinkParameters.Add((KnownDeepLinkKey) Enum.Parse(typeof(KnownDeepLinkKey), argStringSplit[0]), argStringSplit[1]);
                }
                catch(ArgumentException)
                {
                    DlLogger.LogWarning(DlLogger.LogCategory.Application, "Application received unknown deepLink Parameter: " + argStringSplit[0]);
                }
            }
        }
    }
}
