/*
 * Holds the tournament lobby's selected round, round templates and top players. The two setters
 * store the sequence they are given and raise the matching event with it. SelectRound sets
 * CurrentRound without raising any event.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;


namespace com.telrania.dice.legends.model.lobby
{
    public class TournamentLobbyModel : ITournamentLobbyModel
    {
        public TournamentLobbyModel()
        {
        }

        public event Action<IEnumerable<RoundTemplate>> RoundTemplatesChanged;

        public event Action<IEnumerable<UserRating>> TopPlayersChanged;

        public RoundTemplate CurrentRound
        {
            get;
            private set;
        }

        /// <summary>
        /// No event is raised; readers must query CurrentRound.
        /// </summary>
        public void SelectRound(RoundTemplate round)
        {
            CurrentRound = round;
        }

        public IEnumerable<RoundTemplate> RoundTemplates
        {
            get;
            private set;
        }

        public IEnumerable<UserRating> TopPlayers
        {
            get;
            private set;
        }

        public void SetRoundTemplates(IEnumerable<RoundTemplate> templates)
        {
            RoundTemplates = templates;
            if (RoundTemplatesChanged != null)
            {
                RoundTemplatesChanged(RoundTemplates);
            }
        }

        public void SetTopPlayers(IEnumerable<UserRating> players)
        {
            TopPlayers = players;
            if (TopPlayersChanged != null)
            {
                TopPlayersChanged(TopPlayers);
            }
        }
    }
}
