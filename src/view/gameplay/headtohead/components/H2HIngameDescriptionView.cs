/*
 * Shows the goal text with the points formatted as N0, so 10000 reads "SCORE 10,000 POINTS TO WIN"
 * under a culture that groups digits with commas.
 */
using com.telrania.dice.legends.util;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.headtohead.components
{
    public class H2HIngameDescriptionView : View
    {
        [SerializeField]
        private TextMeshProUGUI _description;

        public void SetPointsToWin(int points)
        {
            _description.text = string.Format("SCORE {0} POINTS TO WIN", points.ToString("N0"));
        }
    }
}
