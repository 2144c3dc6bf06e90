using System.Linq;
using com.telrania.dice.legends.model.game.jackpot.livefeed;
using com.telrania.dice.legends.model.lobby.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.jackpot.livefeed
{
    /// <summary>
    /// Loads the live feed of the selected jackpot game and shows it, again on every refresh of
    /// the view.
    /// </summary>
    public class JackpotLiveFeedMediator : EventMediator
    {
        [Inject(ApplicationContext.Variable.DefaultUserImage)]
        public Texture2D DefaultUserImage { get; set; }

        [Inject]
        public JackpotLiveFeedView View { get; set; }

        [Inject]
        public IJackpotLiveFeedModel LiveFeedModel { get; set; }

        [Inject]
        public ILobbyModel LobbyModel { get; set; }

        public override void OnRegister()
        {
            LiveFeedModel.Update += OnModelUpdate;
            View.Refresh += LoadData;
        }

        public override void OnRemove()
        {
            LiveFeedModel.Update -= OnModelUpdate;
            View.Refresh -= LoadData;
        }

        public void Start()
        {
            View.DefaultImage = DefaultUserImage;
            // Entries already loaded are shown at once; the request only adds newer ones.
            OnModelUpdate();
            LoadData();
        }

        private void LoadData()
        {
            LiveFeedModel.LoadData(LobbyModel.SelectedGame.Id);
        }

        private void OnModelUpdate()
        {
            var players = LiveFeedModel.Players.ToArray();
            View.SetSize(players.Length);
            View.SetData(players);
            View.LoadImages();
        }
    }
}
