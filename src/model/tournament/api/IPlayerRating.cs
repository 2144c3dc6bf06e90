/*
 * One rating entry: an Sfs2X user, a display name and an image string, a score, a round and a
 * settable place. It has events carrying the new score and place values, and an explicit Dispose.
 */
using System;
using Sfs2X.Entities;

namespace com.telrania.dice.legends.model.tournament.api
{
    public interface IPlayerRating
    {
        event Action<int> ScoreChanged;
        event Action<int> PlaceChanged;

        User User { get; }
        string Name { get; }
        string Image { get; }

        int Score { get; }
        int Round { get; }
        int Place { get; set; }

        void Dispose();
    }
}
