/*
 * Runs a tournament game on top of the shared gameplay model, where every player plays his own
 * turns and is ranked by total score. On joining the room, it applies the current game status,
 * subscribes to room and player variable changes, and starts the game. It then builds a rating for
 * each player already present and for each who enters later. The ratings are kept sorted by score,
 * and every score change re-ranks them and raises RatingListChanged. When the player's own status
 * reaches FINISH, the state machine leaves the turn and a round popup shows his place. When the
 * room's status reaches FINISH, that popup is replaced by the final result popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.controller.gameplay.jackpot;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.model.game.common;
using com.telrania.dice.legends.model.tournament.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.dice.legends.view.gameplay.tournament.round.components;
using static com.telrania.dice.legends.view.overlay.PopupSignal;
using Sfs2X.Entities;
using strange.extensions.dispatcher.api;
using strange.extensions.injector.api;

namespace com.telrania.dice.legends.model.game.tournament
{
  public class TournamentGameplayModel : GameplayModel, ITournamentGameplayModel
  {
    /// <summary>
    /// One rating per room user. A second entry for the same user replaces the earlier one in the
    /// map.
    /// </summary>
    private readonly IDictionary<User, IPlayerRating> _playerRating = new Dictionary<User, IPlayerRating>();

    /// <summary>
    /// Set by the first call to UpdateUserPlaceInPopup. After that, calls only move the place shown
    /// in the open dialog.
    /// </summary>
    private bool _roundPopupShown;

    [Inject]
    public ShowPopupSignal ShowPopupSignal { get; set; }

    [Inject]
    public HidePopup HidePopupSignal { get; set; }

    [Inject]
    public IAssetRegistry PopupAssetRegistry { get; set; }

    [Inject]
    public IInjectionBinder InjectionBinder { get; set; }

    public GameTemplate GameTemplate { get; private set; }

    public event Action<GameTemplate> GameTemplateChanged;

    public event Action<IEnumerable<IPlayerRating>> RatingListChanged;

    /// <summary>
    /// The current status is applied before the change handler is added, so a game that has already
    /// started is handled at once. Players already in the room get ratings here, because
    /// UserEnterRoom only reports later arrivals.
    /// </summary>
    protected override void OnJoinGameplayRoom()
    {
      base.OnJoinGameplayRoom();
      OnGameStateChanged(RoomModel.GetVariable<GameStatus>(GameRoomVariable.GAME_STATUS));
      RoomModel.AddVariableChangedHandler<GameStatus>(GameRoomVariable.GAME_STATUS, OnGameStateChanged);
      RoomModel.UserEnterRoom += OnUserEnterRoom;
      PlayerProxy.AddVariableChangedHandler<GameStatus>(GameUserVariable.GAME_STATUS, OnUserStateChanged);
      PlayerProxy.AddVariableChangedHandler<IEnumerable>(GameUserVariable.DICE, SetRoundDice);
      PlayerProxy.AddVariableChangedHandler<IEnumerable>(GameUserVariable.SELECTED_DICE, OnSelectedDiceChanged);
      PlayerProxy.AddVariableChangedHandler<double>(GameUserVariable.TURN_TIMER_START, OnTimerStart);
      Dispatcher.Dispatch(typeof(StartGameCommand));
      foreach (var user in GameplayRoom.PlayerList)
        OnUserEnterRoom(user);
    }

    public override void Dispose()
    {
      base.Dispose();
      if (RoomModel != null)
        RoomModel.UserEnterRoom -= OnUserEnterRoom;
      // The values are copied first, because RemovePlayerRating removes entries from the
      // dictionary, and changing it during enumeration would throw.
      foreach (var playerRating in _playerRating.Values.ToList())
        RemovePlayerRating(playerRating);
    }

    /// <summary>
    /// Injection must come before SetUser, because SetUser reads through the injected user proxy.
    /// </summary>
    private void OnUserEnterRoom(User user)
    {
      var rating = new TournamentPlayerRating();
      InjectionBinder.injector.Inject(rating);
      rating.SetUser(user);
      rating.ScoreChanged += PlayerScoreChanged;
      _playerRating[user] = rating;
      UpdateRatingList();
    }

    /// <summary>
    /// The new score itself is not needed: the whole list is sorted again.
    /// </summary>
    private void PlayerScoreChanged(int score)
    {
      UpdateRatingList();
    }

    private void RemovePlayerRating(IPlayerRating rating)
    {
      _playerRating.Remove(rating.User);
      rating.ScoreChanged -= PlayerScoreChanged;
      // Disposing the rating clears every handler on its user proxy.
      rating.Dispose();
    }

    public override void PostConstruct()
    {
      base.PostConstruct();
      GameplayState.Configure(State.Turn).OnEntry(Clear);
      GameplayState.Configure(State.Observe).OnEntry(Clear);
      // Every player plays his own turns, so the local player is always the one on turn once the
      // entrance ends, as in the jackpot mode.
      GameplayState.Configure(State.Entrance).OnExit(() => CurrentPlayer = GetPlayerModel(UserModel.User));
    }

    /// <summary>
    /// Only FINISH matters here; other statuses of this proxy's user are ignored.
    /// </summary>
    private void OnUserStateChanged(GameStatus state)
    {
      switch (state)
      {
        case GameStatus.FINISH:
          OnEndOfTurns();
          break;
      }
    }

    protected override void OnGameStateChanged(GameStatus state)
    {
      base.OnGameStateChanged(state);
      switch (state)
      {
        case GameStatus.PREPARE:
          break;
        case GameStatus.PREPARE_STARTED:
          break;
        case GameStatus.STARTED:
          // Reports the game cost, converted to an integer, with the start event, then moves the
          // state machine out of the entrance.
          GoogleAnalytics.Client.SendEventHit("Play Game", "Start game", "Tournament", Convert.ToInt32(LobbyModel.SelectedGame.Cost), false);
          GameplayState.Fire(Trigger.GameReady);
          break;
        case GameStatus.FINISH:
          OnGameFinished();
          break;
      }
    }

    public void SetGameTemplate(GameTemplate template)
    {
      // A template equal to the current one raises no event.
      if (GameTemplate == template)
        return;
      GameTemplate = template;
      if (GameTemplateChanged != null)
        GameTemplateChanged(template);
    }

    private void OnEndOfTurns()
    {
      // OutOfTurns moves Turn or Farkle into Observe.
      GameplayState.Fire(Trigger.OutOfTurns);
      var place = _playerRating[UserModel.User].Place;
      UpdateUserPlaceInPopup(place);
      // From now on, every re-ranking moves the place in the round popup to the entry whose user
      // is the local player.
      RatingListChanged += players => UpdateUserPlaceInPopup(players.First(p => p.User.IsItMe).Place);
    }

    /// <summary>
    /// The first call opens the round result; later calls move the place it shows.
    /// </summary>
    private void UpdateUserPlaceInPopup(int place)
    {
      if (!_roundPopupShown)
      {
        _roundPopupShown = true;
        // Counts rated users whose status variable equals FINISH; with 5 rated and 2 finished, the
        // popup reports 3 still playing.
        var finished = _playerRating.Keys.Select(u => u.GetVariable(GameUserVariable.GAME_STATUS.ToString()))
          .Count(v => v != null && Convert.ToInt32(v.Value) == (int)GameStatus.FINISH);
        ShowPopup(Widget.EndTournamentRoundPopup,
          new FinishTournamentRoundDialog.Settings(_playerRating[UserModel.User].Score, place, _playerRating.Count - finished));
        return;
      }
      // If the round dialog is no longer under the context view, the new place is dropped.
      var dialog = ContextView.Transform.GetComponentInChildren<FinishTournamentRoundDialog>();
      if (dialog != null)
        dialog.SetCurrentPosition(place);
    }

    /// <summary>
    /// Resolves the widget's asset name and bundle and shows it inside the context view.
    /// </summary>
    private void ShowPopup(Widget widget, object settings)
    {
      var popupName = AssetName.GetAssetName(widget);
      ShowPopupSignal.Dispatch(new PopupData
      {
        AssetName = popupName,
        AssetBundleName = PopupAssetRegistry.GetAssetBundle(popupName),
        Payload = settings,
        Container = ContextView.Transform
      });
    }

    private void OnGameFinished()
    {
      GameplayState.Fire(Trigger.FinishGame);
      var winnerId = RoomModel.GetVariable<int>(GameRoomVariable.WINNER_PLAYER);
      // The place and prize come from this player's variables, and the prize is truncated to a
      // whole number for the dialog.
      var ratingPlace = PlayerProxy.GetVariable<int>(GameUserVariable.PLACE);
      var prize = PlayerProxy.GetVariable<double>(GameUserVariable.PRIZE);

      GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
      GoogleAnalytics.Client.SetEventCategory("Play Game");
      GoogleAnalytics.Client.SetEventAction(UserModel.User.Id.Equals(winnerId) ? "Win" : "No Win");
      var settings = new FinishTournamentGameDialog.Settings(Convert.ToInt64(prize),
        ratingPlace, UserModel.User.Id.Equals(winnerId), s =>
        {
          // The event label is chosen by the dialog button: Play Again starts the same selected
          // game with a coin check, and Go To Lobby exits.
          GoogleAnalytics.Client.SetEventLabel("Play Again");
          Dispatcher.Dispatch(typeof(StartGameWithCheckCoins), new StartGameWithCheckCoins.Settings(LobbyModel.SelectedGame));
        }, () =>
        {
          GoogleAnalytics.Client.SetEventLabel("Go To Lobby");
          Dispatcher.Dispatch(typeof(ExitToLobbyCommand));
        });
      GoogleAnalytics.Client.Send();
      // The round popup is hidden before the final popup is shown, so the two are not open
      // together.
      HidePopupSignal.Dispatch(AssetName.GetAssetName(Widget.EndTournamentRoundPopup));
      ShowPopup(Widget.FinishTournamentIngamePopup, settings);
    }

    private void UpdateRatingList()
    {
      var users = _playerRating.Values.ToList();
      // Sorts descending by score, so places count from 0: scores 300, 500 and 100 give places 1,
      // 0 and 2. The order among equal scores is not fixed by List.Sort.
      users.Sort((lhs, rhs) => rhs.Score.CompareTo(lhs.Score));
      for (int i = 0; i < users.Count; i++)
        users[i].Place = i;
      if (RatingListChanged != null)
        RatingListChanged(users);
    }
  }

  /// <summary>
  /// Reads one player's score and round live from his user variables. Name and avatar are captured
  /// once when the user is set, and score and place changes are forwarded as events. Place is
  /// written by the owning model.
  /// </summary>
  public class TournamentPlayerRating : IPlayerRating
  {
    public event Action<int> ScoreChanged;
    public event Action<int> PlaceChanged;

    [Inject] public service.network.api.ISfsUserProxy<GameUserVariable> UserVariableProxy { get; set; }

    public string Name { get; private set; }

    public string Image { get; private set; }

    public User User { get { return UserVariableProxy.User; } }

    public int Score
    {
      get { return UserVariableProxy.GetVariable<int>(GameUserVariable.TOTAL_SCORE); }
    }

    public int Round
    {
      get { return UserVariableProxy.GetVariable<int>(GameUserVariable.ROUND_NUMBER); }
    }

    public int Place { get; set; }

    public void Dispose()
    {
      UserVariableProxy.ClearHandlers();
    }

    public void SetUser(User user)
    {
      UserVariableProxy.User = user;
      // The profile variable holds an object whose data class is read as a profile response.
      var profile = (ProfileDataResponse)UserVariableProxy.GetVariable<Sfs2X.Entities.Data.ISFSObject>(GameUserVariable.PROFILE).GetClass("data");
      Name = profile.UserProfile.FirstName;
      Image = profile.UserProfile.Avatar;
    }

    [PostConstruct]
    public void OnBuild()
    {
      // Registered after injection; Dispose removes them through ClearHandlers.
      UserVariableProxy.AddVariableChangedHandler<int>(GameUserVariable.TOTAL_SCORE, OnScoreChanged);
      UserVariableProxy.AddVariableChangedHandler<int>(GameUserVariable.PLACE, OnPlaceChanged);
    }

    private void OnPlaceChanged(int place)
    {
      // The server counts places from 1; ratings count them from 0, as the list order does.
      if (PlaceChanged != null)
        PlaceChanged(place - 1);
    }

    private void OnScoreChanged(int score)
    {
      if (ScoreChanged != null)
        ScoreChanged(score);
    }
  }
}
