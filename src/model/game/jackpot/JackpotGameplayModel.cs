/*
 * Extends the shared gameplay model for jackpot games. On construction it starts the game search
 * and records the starting progress of open challenges. When the room is set up, it mirrors the
 * room's jackpot balance into CurrentJackpot and the selected game, and raises JackpotChanged on
 * each change. While playing, it keeps the SELECTED_DICE user variable as a list of per-roll
 * selections. It fires GameReady when the server reports STARTED. On entering Finish it settles
 * coins, dispatches the result and shows a win or lose popup whose buttons replay the game or
 * return to the lobby.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.controller.lobby.jackpot;
using com.telrania.dice.legends.controller.social.facebook;
using com.telrania.dice.legends.model.challenge;
using com.telrania.dice.legends.model.challenge.condition;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.model.game.common;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.overlay;
using com.telrania.dice.legends.view.overlay.popup;
using GoogleAnalytics;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using ChallengeConditionsMap = System.Collections.Generic.Dictionary<com.telrania.dice.legends.model.challenge.condition.IChallengeCondition, int>;

namespace com.telrania.dice.legends.model.game.jackpot
{
    public class JackpotGameplayModel : GameplayModel, IJackpotGameplayModel
    {
        [Inject]
        public PopupSignal.ShowPopupSignal ShowPopupSignal { get; set; }

        [Inject]
        public IAssetRegistry PopupAssetRegistry { get; set; }

        [Inject]
        public IChallengeModel ChallengeModel { get; set; }

        [Inject]
        public ISocialPlatformProxy SocialProxy { get; set; }

        private PopupData _resultPopupData;

        /// <summary>
        /// Changed only through SetJackpot, so it always matches the last value passed to
        /// JackpotChanged.
        /// </summary>
        public double CurrentJackpot { get; private set; }

        public event Action<double> JackpotChanged;

        protected override void OnJoinGameplayRoom()
        {
            base.OnJoinGameplayRoom();
            // The server's status change is what starts the game, through OnUserStateChanged.
            PlayerProxy.AddVariableChangedHandler<GameStatus>(GameUserVariable.GAME_STATUS, OnUserStateChanged);
            // Each new dice set from the server opens a fresh selection round in SetRoundDice.
            PlayerProxy.AddVariableChangedHandler<IEnumerable>(GameUserVariable.DICE, SetRoundDice);
        }

        public override void ConfigureStateMachine()
        {
            base.ConfigureStateMachine();
            // Leaving Farkle runs Clear from the base model.
            GameplayState.Configure(State.Farkle).OnExit(Clear);
            GameplayState.Configure(State.Finish).OnEntry(OnGameFinished);
            // Once the entrance ends, the local user's player model becomes the current player for
            // the rest of the game.
            GameplayState.Configure(State.Entrance).OnExit(() =>
            {
                CurrentPlayer = GetPlayerModel(UserModel.User);
            });
        }

        public override void PostConstruct()
        {
            base.PostConstruct();
            Dispatcher.Dispatch(typeof(SearchJackpotGameCommand), LobbyModel.SelectedGame);
            var items = LobbyModel.SelectedGame.Items;
            if (items != null)
            {
                // Maps each condition of the still-incomplete challenges linked to the game's
                // items to its progress before play. For example, one complete challenge and one
                // open challenge with two conditions give two entries. ToDictionary throws if the
                // same condition appears twice. When Items is null, ChallengeProgress is left as
                // it was.
                GameResult.ChallengeProgress = items
                    .Select(i => ChallengeModel.GetChallengeProgress(i.ItemTemplate))
                    .Where(i => !i.IsComplete)
                    .SelectMany(i => i.Conditions)
                    .ToDictionary(i => i, i => i.Progress);
            }
        }


        public override void SetupGameplayRoom(Room room)
        {
            base.SetupGameplayRoom(room);
            // Reads the current balance first, then subscribes, so the starting value is shown
            // without waiting for a change.
            SetJackpot(RoomModel.GetVariable<double>(GameRoomVariable.JACKPOT_BALANCE));
            RoomModel.AddVariableChangedHandler<double>(GameRoomVariable.JACKPOT_BALANCE, SetJackpot);
        }

        public void SetJackpot(double jackpot)
        {
            // Unchanged values return early, so neither the selected game nor listeners see
            // duplicate updates.
            if (CurrentJackpot.Equals(jackpot)) return;
            CurrentJackpot = jackpot;
            // Also writes the jackpot into the selected game's Win so other views of that game
            // show the live amount.
            LobbyModel.SelectedGame.Win = jackpot;
            if (JackpotChanged != null)
                JackpotChanged(CurrentJackpot);
        }

        public override void SelectDie(int faceValue)
        {
            // After the base call updates SelectedDice, its whole content is copied into a new
            // array that replaces the last round. For example, [[1,5],[]] becomes [[1,5],[5]] when
            // 5 is selected. This relies on SetRoundDice having added at least one round.
            base.SelectDie(faceValue);
            var selectedDice = new SFSArray();
            foreach (var die in SelectedDice)
            {
                selectedDice.AddInt(die);
            }
            var selectDiceArray = PlayerProxy.GetVariable<ISFSArray>(GameUserVariable.SELECTED_DICE);
            selectDiceArray.RemoveElementAt(selectDiceArray.Count - 1);
            selectDiceArray.AddSFSArray(selectedDice);
            PlayerProxy.SetVariable(GameUserVariable.SELECTED_DICE, selectDiceArray);
        }

        public override void DeselectDie(int faceValue)
        {
            // Mirrors SelectDie: the last round is rewritten with the remaining selection, so
            // [[1,5],[5]] becomes [[1,5],[]] when 5 is deselected.
            base.DeselectDie(faceValue);
            var selectedDice = new SFSArray();
            foreach (var die in SelectedDice)
            {
                selectedDice.AddInt(die);
            }
            var selectDiceArray = PlayerProxy.GetVariable<ISFSArray>(GameUserVariable.SELECTED_DICE);
            selectDiceArray.RemoveElementAt(selectDiceArray.Count - 1);
            selectDiceArray.AddSFSArray(selectedDice);
            PlayerProxy.SetVariable(GameUserVariable.SELECTED_DICE, selectDiceArray);
        }

        protected override void SetRoundDice(IEnumerable dice)
        {
            base.SetRoundDice(dice);
            // Starts a new array if the variable is unset, then appends an empty round that the
            // following select and deselect calls overwrite.
            var selectDiceArray = PlayerProxy.GetVariable<ISFSArray>(GameUserVariable.SELECTED_DICE) ?? new SFSArray();
            selectDiceArray.AddSFSArray(new SFSArray());
            PlayerProxy.SetVariable(GameUserVariable.SELECTED_DICE, selectDiceArray);
        }

        private void OnUserStateChanged(GameStatus state)
        {
            // Only STARTED is acted on; other statuses are ignored here.
            switch (state)
            {
                case GameStatus.STARTED:
                    Client.SendEventHit("Play Game", "Start game", "Jackpot", Convert.ToInt32(LobbyModel.SelectedGame.Cost));
                    // JackpotState sends GameReady from Entrance either to asset loading or
                    // straight to Turn.
                    GameplayState.Fire(Trigger.GameReady);
                    break;
            }
        }

        private void OnGameFinished()
        {
            var isWin = PlayerProxy.GetVariable<bool>(GameUserVariable.WINNER);

            // On a win, the prize becomes the reported balance delta and is added to the local
            // balance.
            if (isWin)
            {
                GameResult.CoinBalanceDelta = PlayerProxy.GetVariable<double>(GameUserVariable.PRIZE);
                GameResult.Winner = UserModel;
                UserModel.CoinsBalance += PlayerProxy.GetVariable<double>(GameUserVariable.PRIZE);
            }
            else
            {
                GameResult.Loser = UserModel;
            }

            GameResult.GameTemplate = LobbyModel.SelectedGame;
            GameResult.ScoreTable = new Dictionary<IUserModel, int>()
            {
                {UserModel, GetPlayerModel(UserModel.User).TotalScore}
            };
            // The entry cost is taken in both cases after the prize. With a balance of 1000, a
            // cost of 100 and a prize of 500, a win leaves 1400 and a loss leaves 900.
            UserModel.CoinsBalance -= LobbyModel.SelectedGame.Cost;
            GameFinished.Dispatch(GameResult);
            // Whether replay is offered is judged on the balance after the cost has been taken.
            // Sharing is offered only on Facebook.
            var settings = new GameplayResultDialog.Settings(SocialProxy.ActivePlatformType == PlatformType.Facebook,
                UserModel.CoinsBalance >= LobbyModel.SelectedGame.Cost, GameResult, UserModel,
            share => ReplayGame(isWin, share),
            () => ExitGame(isWin));
            // The win or lose popup asset is chosen by the same WINNER flag, and its bundle is
            // looked up in the registry.
            var popupName = isWin ? AssetName.GetAssetName(Widget.WinJackpotPopup) : AssetName.GetAssetName(Widget.LoseJackpotPopup);
            var bundleName = PopupAssetRegistry.GetAssetBundle(popupName);

            _resultPopupData = new PopupData
            {
                AssetName = popupName,
                AssetBundleName = bundleName,
                Payload = settings,
                Container = ContextView.Transform
            };

            ShowPopupSignal.Dispatch(_resultPopupData);
        }

        private void ReplayGame(bool win, bool share)
        {
            Client.SendEventHit("Play Game", win ? "Win" : "No Win", "Play Again", -1);
            // The share is dispatched before the replay, and only when the player asked for it.
            if (share)
            {
                Dispatcher.Dispatch(typeof(FbShareOgCommand),
                    new FbShareOgCommand.OgActionObject("/me/dicelegends:won", "jackpot", UserModel.Name,LobbyModel.SelectedGame.Title));
            }

            // The replay goes through the coin-checked start command rather than restarting
            // directly.
            Dispatcher.Dispatch(typeof(StartGameWithCheckCoins), new StartGameWithCheckCoins.Settings(LobbyModel.SelectedGame));
        }

        private void ExitGame(bool win)
        {
            Client.SendEventHit("Play Game", win ? "Win" : "No Win", "Go To Lobby", -1);
            // Leaving sends the analytics hit first, then loads the lobby scene.
            LoadSceneAsyncSignal.Dispatch(Scene.Lobby);
        }
    }
}
