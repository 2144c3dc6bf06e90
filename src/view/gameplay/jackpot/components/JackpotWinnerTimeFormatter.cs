/*
 * Turns elapsed time into text using its largest unit (days, then hours, then minutes) with an
 * "ago" suffix.
 */
using System;

namespace com.telrania.dice.legends.view.gameplay.jackpot.components
{
    public static class JackpotWinnerTimeFormatter
    {
        public static string Format(TimeSpan timeSpan)
        {
            // Days win over smaller units: 1 day 5 hours gives "1 day ago".
            if (timeSpan.Days > 0)
            {
                return timeSpan.Days + (timeSpan.Days == 1 ? " day ago" : " days ago");
            }

            if (timeSpan.Hours > 0)
            {
                return timeSpan.Hours + (timeSpan.Hours == 1 ? " hour ago" : " hours ago");
            }

            // Anything under two minutes gives "1 minute ago", so 0 and 1 minute read the same; 5
            // minutes gives "5 minutes ago".
            return timeSpan.Minutes > 1 ? timeSpan.Minutes + " minutes ago" : "1 minute ago";
        }
    }
}
