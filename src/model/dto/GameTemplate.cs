using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Protocol.Serialization;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.dto {
	/// <summary>
	/// A game the lobby offers: its cost and prize, the level that unlocks it, its game type and
	/// rules, the header asset shown in the carousel and the challenge items it carries. It comes
	/// from REST pages and inside server pushes.
	/// </summary>
	public class GameTemplate : SerializableSFSType {

		private long id;
		private string title;
		private double cost;
		private double win;
		private int gameLevel;
		/// <summary>
		/// Stored as an int so the SmartFoxServer serializer writes a plain number. GameType casts
		/// it to and from the enum.
		/// </summary>
		private int gameType;
		private int roundNumber;
		private int pointToWin;
		private string assetName;
		private string bundleName;
		private ArrayList items;

		public GameTemplate() { }

		public GameTemplate(long id, string title, double cost, double win, int gameLevel, GameType gameType, int roundNumber, int pointToWin, string assetName, string bundleName, ArrayList items) {
			this.id = id;
			this.title = title;
			this.cost = cost;
			this.win = win;
			this.gameLevel = gameLevel;
			this.gameType = (int) gameType;
			this.roundNumber = roundNumber;
			this.pointToWin = pointToWin;
			this.assetName = assetName;
			this.bundleName = bundleName;
			this.items = items;
		}

		[JsonProperty("id")]
		public long Id {
			get { return this.id; }
			set { this.id = value; }
		}

		[JsonProperty("title")]
		public string Title {
			get { return this.title; }
			set { this.title = value; }
		}

		[JsonProperty("cost")]
		public double Cost {
			get { return this.cost; }
			set { this.cost = value; }
		}

		/// <summary>
		/// The prize; for a jackpot it is the current jackpot, which the lobby updates in place.
		/// </summary>
		[JsonProperty("win")]
		public double Win {
			get { return this.win; }
			set { this.win = value; }
		}

		[JsonProperty("gameLevel")]
		public int GameLevel {
			get { return this.gameLevel; }
			set { this.gameLevel = value; }
		}

		[JsonProperty("gameType")]
		public GameType GameType {
			get { return (GameType) this.gameType; }
			set { this.gameType = (int) value; }
		}

		[JsonProperty("roundNumber")]
		public int RoundNumber {
			get { return this.roundNumber; }
			set { this.roundNumber = value; }
		}

		[JsonProperty("pointToWin")]
		public int PointToWin {
			get { return this.pointToWin; }
			set { this.pointToWin = value; }
		}

		[JsonProperty("assetName")]
		public string AssetName {
			get { return this.assetName; }
			set { this.assetName = value; }
		}

		[JsonProperty("bundleName")]
		public string BundleName {
			get { return this.bundleName; }
			set { this.bundleName = value; }
		}

		/// <summary>
		/// Returns a fresh List each time; null when the template has no items.
		/// </summary>
		[JsonProperty("items")]
		public IEnumerable<GameTemplateItem> Items {
			get { return this.items == null ? null : this.items.Cast<GameTemplateItem>().ToList(); }
			set { this.items = value == null ? null : new ArrayList(value.ToList()); }
		}

		/// <summary>
		/// Templates are the same game when their ids match, so a template from a REST page equals
		/// the one a push or a game result carries.
		/// </summary>
		public override bool Equals(object obj) {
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
			return this.id == ((GameTemplate) obj).id;
		}

		public override int GetHashCode() {
			return this.id.GetHashCode();
		}
	}
}
