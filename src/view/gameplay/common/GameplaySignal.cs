/*
 * Gathers the StrangeIoC signal types used in gameplay as nested classes; each signal's generic
 * arguments are the types its listeners receive.
 */
using System.Collections.Generic;
using com.telrania.dice.legends.model.user.api;
using strange.extensions.signal.impl;
using com.telrania.dice.legends.view.gameplay.components;
using com.telrania.dice.legends.Assets.Scripts.view.gameplay.common;
using com.telrania.dice.legends.model.game.api;

namespace com.telrania.dice.legends.view.gameplay.common
{
    public class GameplaySignal
    {
        public class DiceAssetsLoaded : Signal<IUserModel, GameplayDiceAsset>
        {
        }

        /// <summary>
        /// The payload is the dice and a delay in seconds, matching
        /// GameplayHints.HighlightDice(dice, delay), which GameplayHintsMediator adds as a
        /// listener.
        /// </summary>
        public class HighlightScoringDice : Signal<IEnumerable<TableDie>, float>
        {
        }

        /// <summary>
        /// Has no payload; GameplayHintsMediator routes it to GameplayHints.ClearHighlights.
        /// </summary>
        public class ClearDiceHighlights : Signal
        {
        }

        public class GameFinished : Signal<IGameResult>
        {
        }

        public class AnotherUserWinJackpot : Signal
        {
        }
    }
}
