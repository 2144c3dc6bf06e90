/*
 * Connects the gameplay model and state machine to the 3D table and its viewport. Model events for
 * round dice, selection, combinations and player changes are mirrored on TableView and
 * TableViewPort. Touches from the viewport are forwarded to TableView for hit testing. Touched
 * dice are reported back to the model only during Turn, and model selections are applied to the
 * table only during Observe. Start loads the dice asset, and a later DiceAssetsLoaded signal pools
 * it on TableView, so asset lookups for a player work only after that signal.
 */
using com.telrania.dice.legends.Assets.Scripts.view.gameplay.common;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.view.gameplay.common;
using strange.extensions.mediation.impl;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace com.telrania.dice.legends.view.gameplay.components
{
    public class TableMediator : EventMediator
    {
        [Inject]
        public IGameplayModel GameplayModel { get; set; }

        [Inject]
        public ICustomizableAssetProvider CustomizableAssetProvider{ get; set; }

        [Inject]
        public IUserModel UserModel { get; set; }

        [Inject]
        public TableViewPort ViewPort { get; set; }

        [Inject]
        public TableView TableView { get; set; }

        [Inject]
        public UserItem DefaultDice { get; set; }

        [Inject]
        public IGameplayState GameplayState { get; set; }

        [Inject(GameplaySettings.TipLevelThreshold)]
        public int TipLevelThreshold { get; set; }

        [Inject]
        public GameplaySignal.DiceAssetsLoaded DiceAssetsLoadedSignal { get; set; }

        public override void OnRegister()
        {
            GameplayModel.RoundDiceChanged += OnRoundDiceChanged;
            GameplayModel.DieDeselected += OnDieDeselected;
            GameplayModel.ScoringCombinationsChanged += OnDeckChanged;
            GameplayModel.SelectedDiceChanged += OnSelectedDiceChanged;
            GameplayModel.Cleared += OnRoundDiceChanged;
            GameplayModel.CurrentPlayerChanged += OnCurrentPlayerChanged;

            ViewPort.OnTouch += TableView.ProcessTouch;


            // Touch selection is wired only while the state is Turn, so taps in other states reach
            // TableView but select nothing.
            GameplayState.Configure(State.Turn)
                .OnEntry(() =>
                {
                    TableView.TouchDice += OnTouchDice;
                })
                .OnExit(() =>
                {
                    TableView.TouchDice -= OnTouchDice;
                });

            // In Observe, selections come from the model rather than from touches, so they are
            // replayed on the table here.
            GameplayState.Configure(State.Observe)
                .OnEntry(() =>
                {
                    GameplayModel.DieSelected += OnDieSelected;
                })
                .OnExit(() =>
                {
                    GameplayModel.DieSelected -= OnDieSelected;
                });

            // TableView.SetCurrentPlayerAssets reads the asset stored by PoolDiceAssets, so this
            // signal must arrive before CurrentPlayerChanged for that player.
            DiceAssetsLoadedSignal.AddListener(TableView.PoolDiceAssets);
        }

        public override void OnRemove()
        {
            GameplayModel.RoundDiceChanged -= OnRoundDiceChanged;
            GameplayModel.DieDeselected -= OnDieDeselected;
            GameplayModel.ScoringCombinationsChanged -= OnDeckChanged;
            GameplayModel.SelectedDiceChanged -= OnSelectedDiceChanged;
            GameplayModel.Cleared -= OnRoundDiceChanged;
            GameplayModel.CurrentPlayerChanged -= OnCurrentPlayerChanged;

            ViewPort.OnTouch -= TableView.ProcessTouch;
            DiceAssetsLoadedSignal.RemoveListener(TableView.PoolDiceAssets);
        }

        public void Start()
        {
            // Tips are shown only to users whose level is at or below the injected threshold.
            if (UserModel.Level <= TipLevelThreshold)
                ViewPort.EnableTips();

            // A selected avatar_dice item is used if there is one. Otherwise, or when Items is
            // null, DefaultDice is used.
            UserItem diceTemplate = UserModel.Items == null ? DefaultDice : UserModel.Items.FirstOrDefault(i => i.ItemTemplate.Type == ItemType.avatar_dice && i.Selected) ?? DefaultDice;
            CustomizableAssetProvider.LoadGameplayDice(diceTemplate, UserModel);
        }

        private void OnCurrentPlayerChanged(IPlayerModel currentPlayer)
        {
            TableView.SetCurrentPlayerAssets(currentPlayer.UserModel);
        }

        private void OnSelectedDiceChanged(IEnumerable<IEnumerable<int>> dice)
        {
            // Dice still on the table are the round dice minus the last group in dice. For
            // example, round dice [1,5,5,3] with a last group of [5,1] leave [5,3].
            var tableDice = GameplayModel.RoundDice.ToList();

            // List.Remove drops only one occurrence per face, so duplicate faces are subtracted
            // one at a time.
            foreach (var die in dice.Last())
                tableDice.Remove(die);

            TableView.SetTableDice(tableDice);
        }

        private void OnDeckChanged()
        {
            if (GameplayModel.IsBonusRoundAvailable())
                ViewPort.ShowBonusRoundAnimation();
            else
                ViewPort.HideBonusRoundAnimation();
        }

        private void OnDieDeselected(int faceValue)
        {
            TableView.DeselectDie(faceValue);
        }

        protected void OnDieSelected(int faceValue)
        {
            TableView.SelectDie(faceValue);
        }

        protected void OnTouchDice(TableDie die)
        {
            // The model is updated first and the die is then hidden. The die object is passed
            // directly, so this touched instance is the one hidden, not another die with the same
            // face.
            GameplayModel.SelectDie(die.Face);

            TableView.SelectDie(die);
        }

        /// <summary>
        /// Also handles Cleared. The table is emptied and the bonus animation hidden on every
        /// change, and a roll runs only when dice remain.
        /// </summary>
        private void OnRoundDiceChanged()
        {
            TableView.Clear();
            ViewPort.HideBonusRoundAnimation();
            if (GameplayModel.RoundDice.Any())
                TableView.RollDice(GameplayModel.RoundDice);
        }
    }
}
