/*
 * Daily gift limits and counters per group, as returned by the user-stats endpoint. GiftsModel
 * reads group 1 through UserToUserStats, then its type 1 receivers, to learn which friends were
 * already sent a gift.
 */
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.service.gift.dto
{
	public class UserStatsResponse 
	{
		[JsonProperty("collectAllAvailable")]
		public bool CollectAllAvailable { get; set; }

		[JsonProperty("dailyStats")]
		public IEnumerable<GroupInfo> DailyStats { get; set; }

		/// <summary>
		/// The group is searched on every read, and First throws InvalidOperationException when no
		/// group has id 1.
		/// </summary>
		public GroupInfo UserToUserStats { get{ return DailyStats.First (p => p.GroupId == 1); } }

		public class GroupInfo
		{
			[JsonProperty("groupId")]
			public long GroupId { get; set; }

			[JsonProperty("sendLimit")]
			public long SendLimit { get; set; }

			[JsonProperty("collectLimit")]
			public long CollectLimit { get; set; }

			[JsonProperty("types")]
			public IEnumerable<TypeInfo> Types { get; set; }

			public TypeInfo GeTypeInfoByTypeId(long id)
			{
				TypeInfo info;
				// The bare catch turns any exception from First into a null result, whether no
				// type matches or Types is null.
				try
				{
					info = Types.First(t => t.TypeId == id);
				}
				catch 
				{
					info = null;
				}

				return info;
			}
		}

		public class TypeInfo
		{
			[JsonProperty("typeId")]
			public long TypeId { get; set; }

			[JsonProperty("collected")]
			public long Collected { get; set; }

			[JsonProperty("sent")]
			public long Sent { get; set; }

			[JsonProperty("receivers")]
			public IEnumerable<string> Receivers { get; set; }
		}
	}
}
