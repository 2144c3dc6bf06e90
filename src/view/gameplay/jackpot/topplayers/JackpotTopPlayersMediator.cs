/*
 * Mirrors the hall-of-fame model into JackpotTopPlayersView. On each model Update it resizes the
 * view to the player count, fills the rows and loads the avatars. Start sets the default avatar
 * first. It then draws the players the model already holds, or requests page 0.
 */
using System.Linq;
using com.telrania.dice.legends.model.game.jackpot.halloffame;
using com.telrania.dice.legends.view.common.collection.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.jackpot.topplayers
{
    /// <summary>
    /// Shows every winner the hall-of-fame model holds, and asks for the first page when it holds
    /// none yet.
    /// </summary>
    public class JackpotTopPlayersMediator : EventMediator
    {
        [Inject(ApplicationContext.Variable.DefaultUserImage)]
        public Texture2D DefaultUserImage { get; set; }

        [Inject]
        public JackpotTopPlayersView View { get; set; }

        [Inject]
        public IScrollableListModel<JackpotHallOfFameDto> HallOfFameModel { get; set; }

        public override void OnRegister()
        {
            HallOfFameModel.Update += OnModelUpdate;
        }

        public override void OnRemove()
        {
            HallOfFameModel.Update -= OnModelUpdate;
        }

        public void Start()
        {
            View.DefaultImage = DefaultUserImage;
            // Players already cached are drawn straight away; otherwise the page 0 load is awaited
            // through the Update handler.
            if (HallOfFameModel.Players.Any())
                OnModelUpdate();
            else
                HallOfFameModel.LoadData(0);
        }

        private void OnModelUpdate()
        {
            // The array is taken once, so SetSize and SetData see the same count. SetData fills
            // only the rows UserContainers already has, so the size must be set first.
            var players = HallOfFameModel.Players.ToArray();
            View.SetSize(players.Length);
            View.SetData(players);
            View.LoadImages();
        }
    }
}
