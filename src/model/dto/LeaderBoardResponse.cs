/*
 * Bundles a collection of LeaderBoard rows with a separate totalSize integer, with the rows stored
 * in an untyped ArrayList. The JSON property shows the rows as typed LeaderBoard items and copies
 * them on every read and write. The getLeaderBoards/setLeaderBoards methods hand over the stored
 * ArrayList itself.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class LeaderBoardResponse : SerializableSFSType {

		private ArrayList leaderBoards;		
		private int totalSize;

    public LeaderBoardResponse() { }

    public LeaderBoardResponse(ArrayList leaderBoards, int totalSize)
    {
        this.leaderBoards = leaderBoards;
        this.totalSize = totalSize;
    }

    [JsonProperty("leaderBoards")]
		public IEnumerable<LeaderBoard> LeaderBoards {
			get { 
				// Each read builds a new List, so edits to the returned list are not kept. Any
				// element that is not a LeaderBoard makes the cast throw InvalidCastException
				// while the list is built.
				return leaderBoards == null ? null : leaderBoards.Cast<LeaderBoard>().ToList(); 
			} 
			set {
				// Copies the items into a fresh ArrayList, so later changes to the caller's
				// collection do not reach this object. A null value clears the list to null.
				leaderBoards = value == null ? null : new ArrayList(value.ToList());
			}
		}

		[JsonProperty("totalSize")]
		public int TotalSize {
			get { 
				return totalSize; 
			} 
			set {
				totalSize = value;
			}
		}


			/// <summary>
			/// Returns the stored list itself, not a copy, so changes made through it alter this
			/// response.
			/// </summary>
			public ArrayList getLeaderBoards()
		{
			return this.leaderBoards;
		}

					public  void	setLeaderBoards(ArrayList value)
		{
			this.leaderBoards = value;
		}
			public int getTotalSize()
		{
			return this.totalSize;
		}

					public  void	setTotalSize(int value)
		{
			this.totalSize = value;
		}
		
		
		public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((LeaderBoardResponse) obj);
        }

        protected bool Equals(LeaderBoardResponse other)
        {
            // ArrayList does not override Equals, so two responses match only when they share one
            // list instance or both lists are null. Lists with equal items in separate instances
            // do not match, and the hash follows the same reference rule.
            return Equals(leaderBoards, other.leaderBoards) && totalSize == other.totalSize;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return ((leaderBoards != null ? leaderBoards.GetHashCode() : 0) * 397) ^ totalSize;
            }
        }
	}
}
