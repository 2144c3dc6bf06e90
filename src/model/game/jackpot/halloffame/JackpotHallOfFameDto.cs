/*
 * Adapts a JackpotHallOfFame record to IPlayerListItemModel for player lists. Each property reads
 * through to the wrapped record on every access, so a null source fails only when a property is
 * first read.
 */
using System;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.view.common.collection.api;

namespace com.telrania.dice.legends.model.game.jackpot.halloffame
{
    public class JackpotHallOfFameDto : IPlayerListItemModel
    {
        private readonly JackpotHallOfFame _source;

        public JackpotHallOfFameDto(JackpotHallOfFame source)
        {
            _source = source;
        }

        public long UserId
        {
            get { return _source.UserId; }
        }

        public string ImageUrl
        {
            get { return _source.UserImage; }
        }

        public string UserName
        {
            get { return _source.FirstName; }
        }

        public int Place
        {
            get { return _source.Rank; }
        }

        public int Level
        {
            // Convert.ToInt32 throws OverflowException when Level is outside the Int32 range;
            // WinsAmount below is converted the same way.
            get { return Convert.ToInt32(_source.Level); }
        }

        public int Result
        {
            get { return Convert.ToInt32(_source.WinsAmount); }
        }
    }
}
