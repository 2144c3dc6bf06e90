/*
 * Tournament lobby state: the round templates on offer, the selected round, and a list of
 * top-rated users. Each list is replaced through a setter and has a change event that passes a
 * sequence of the same element type.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;

namespace com.telrania.dice.legends.model.lobby {
    public interface ITournamentLobbyModel {
        event Action<IEnumerable<RoundTemplate>> RoundTemplatesChanged;
        event Action<IEnumerable<UserRating>> TopPlayersChanged;

        RoundTemplate CurrentRound { get; }
        void SelectRound(RoundTemplate round);

        IEnumerable<RoundTemplate> RoundTemplates { get; }
        IEnumerable<UserRating> TopPlayers { get; }
        void SetRoundTemplates(IEnumerable<RoundTemplate> templates);
        void SetTopPlayers(IEnumerable<UserRating> players);
    }
}
