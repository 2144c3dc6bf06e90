/*
 * Runs the jackpot top-players list in a scene of its own with a minimal context. Awake creates
 * the context and starts it by hand. The context binds this component as the coroutine runner, a
 * blank default user image, do-nothing lobby and login models, and a hall-of-fame model seeded
 * with 8 generated entries. It then mediates JackpotTopPlayersView. Each page the list requests
 * appends 10 more identical entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.application;
using com.telrania.dice.legends.model.config;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game;
using com.telrania.dice.legends.model.game.jackpot.halloffame;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.login;
using com.telrania.dice.legends.model.serialization;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.service.userservice.impl;
using com.telrania.dice.legends.view.analytics.api;
using com.telrania.dice.legends.view.common.collection.api;
using com.telrania.dice.legends.view.common.collection;
using com.telrania.dice.legends.view.gameplay.jackpot.topplayers;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace com.telrania.dice.legends
{
	public class Top100Test : ContextView, ICoroutineManager
	{
		[SerializeField]
		private int _size;

		public void Awake()
		{
			context = new Context( this, true );
			context.Start();
		}

		/// <summary>
		/// A destroyed Unity object converts to false, so this reports whether the component is
		/// still alive.
		/// </summary>
		public bool IsExist
		{
			get { return this; }
		}

		public class Context : MVCSContext
		{
			public Context( Top100Test view, bool autoMapping ) : base( view, autoMapping )
			{
				// Not cross-context, so only this context's injections receive the coroutine
				// runner.
				injectionBinder.Bind<ICoroutineManager>().ToValue( view );
			}

			protected override void mapBindings()
			{
				// Uses the same name as the application context so views that inject the default
				// user image resolve here too.
				injectionBinder.Bind<Texture2D>().ToName( ApplicationContext.Variable.DefaultUserImage ).ToValue(
					new Texture2D( 128, 128 ) ).CrossContext();
				injectionBinder.Bind<ILobbyModel>().ToValue( new LobbyModel() );
				injectionBinder.Bind<ILoginModel>().ToValue( new LoginModel() );
				injectionBinder.Bind<IScrollableListModel<JackpotHallOfFameDto>>().ToValue( new HallOfFameModel
				{
					TopPlayers = GenerateUsers( 8 ),
				} );
				mediationBinder.Bind<JackpotTopPlayersView>().ToMediator<JackpotTopPlayersMediator>();
			}
		}

		public class HallOfFameModel : ScrollableListModel<JackpotHallOfFameDto>
		{
			public IEnumerable<JackpotHallOfFameDto> TopPlayers { get; set; }

			/// <summary>
			/// LoadData ignores the page number, so every call appends a fixed block of 10 entries
			/// whatever page is asked for.
			/// </summary>
			public override int PageSize { get { return 10; } }

			/// <summary>
			/// Ignores the page number; copies the current entries, appends 10 new ones and pushes
			/// the whole list, so 8 entries become 18 after the first call and 28 after the second.
			/// </summary>
			public override void LoadData( int page )
			{
				var test = TopPlayers.ToList();
				test.AddRange( GenerateUsers( 10 ) );
				TopPlayers = test;
				SetPlayers( test );
			}
		}

		/// <summary>
		/// Every entry is built from identical constructor arguments, and a count of zero or less
		/// returns an empty list.
		/// </summary>
		public static IEnumerable<JackpotHallOfFameDto> GenerateUsers( int count )
		{
			List<JackpotHallOfFameDto> result = new List<JackpotHallOfFameDto>();
			for( int i = 0; i < count; ++i )
			{
				result.Add( new JackpotHallOfFameDto( new global::com.telrania.dice.legends.model.dto.JackpotHallOfFame( 0L, string.Empty, null, 1L, 0L, 0, 0 ) ) );
			}
			return result;
		}

		/// <summary>
		/// Satisfies ILobbyModel with no behaviour: its events are never raised, the setters store
		/// values only, and both lookups report failure, with -1 as the index.
		/// </summary>
		public class LobbyModel : ILobbyModel
		{
			public event Action GameListSizeChanged;
			public event Action TemplateRangeLoaded;
			public event Action<GameTemplate> JackpotPrizeUpdated;

			public int GameListSize { get; set; }
			public int ScrollPosition { get; set; }
			public GameTemplate SelectedGame { get; set; }

			public void SelectGame( GameTemplate template )
			{
			}

			public void SetTemplateRange( int startIndex, IEnumerable<GameTemplate> templates )
			{
			}

			public void Setup( int count, int position )
			{
			}

			public void AddTemplate( int index, GameTemplate template )
			{
			}

			public bool TryGetTemplate( int index, out GameTemplate template )
			{
				template = null;
				return false;
			}

			public bool TryGetTemplateIndex( GameTemplate template, out int index )
			{
				index = -1;
				return false;
			}

			public void UpdateJackpot( long templateId, double jackpot )
			{
			}

			public IList<int> RequestedPages { get; set; }
			public IList<GameTemplate> UnlockedGames { get; set; }

			public void Clear()
			{
			}
		}

		/// <summary>
		/// Holds login data only as properties; LoggedIn is never raised.
		/// </summary>
		public class LoginModel : ILoginModel
		{
			public event Action LoggedIn;

			public bool IsLoggedIn { get; set; }
			public string ConfigPath { get; set; }
			public long UserId { get; set; }
			public long SessionId { get; set; }
			public PlatformType SocialPlatform { get; set; }
		}

		/// <summary>
		/// Forwards to the component's own coroutine methods, so routines started through the
		/// interface stop when this object is disabled or destroyed.
		/// </summary>
		Coroutine ICoroutineManager.StartCoroutine( System.Collections.IEnumerator routine )
		{
			return StartCoroutine( routine );
		}

		void ICoroutineManager.StopCoroutine( Coroutine routine )
		{
			StopCoroutine( routine );
		}
	}
}
