/*
 * Extends the gameplay model with a game template that has a setter and a change event, plus an
 * event that delivers a sequence of player ratings. The interface has no property for that
 * sequence, so the event is its only way out.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;

namespace com.telrania.dice.legends.model.tournament.api
{
    public interface ITournamentGameplayModel : IGameplayModel
    {
        event Action<GameTemplate> GameTemplateChanged;
        event Action<IEnumerable<IPlayerRating>> RatingListChanged;

        GameTemplate GameTemplate { get; }
        void SetGameTemplate(GameTemplate template);
    }
}
