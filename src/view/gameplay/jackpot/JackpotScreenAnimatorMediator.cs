/*
 * Connects gameplay events to the jackpot screen animations. Room join and jackpot changes go
 * straight to the view, and game end tints the screen. A change of the room's last-winner variable
 * plays the other-player-win animation. Only after the context view reports that animation
 * complete does it dispatch AnotherUserWinJackpot for listeners such as JackpotLastWinnerMediator.
 * OnRemove detaches each handler that OnRegister attached.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.model.game.jackpot;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.view.gameplay.common;
using Sfs2X.Entities.Data;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.gameplay.jackpot
{
    public class JackpotScreenAnimatorMediator : EventMediator
    {
        [Inject]
        public JackpotScreenAnimator View { get; set; }

        [Inject]
        public IJackpotGameplayModel GameplayModel { get; set; }

        [Inject]
        public ISfsRoomProxy<GameRoomVariable> RoomModel { get; set; }

        [Inject]
        public IGameplayContextView ContextView { get; set; }

        [Inject]
        public GameplaySignal.AnotherUserWinJackpot AnotherPlayerWinJackpot { get; set; }

        [Inject]
        public GameplaySignal.GameFinished GameFinished { get; set; }
        
        public override void OnRegister()
        {
            GameplayModel.JoinGameplayRoom += View.FireMatchReady;
            GameplayModel.JackpotChanged += View.FireJackpotUpdated;
            GameFinished.AddListener(OnGameFinished);
            RoomModel.AddVariableChangedHandler<SFSArray>(GameRoomVariable.JACKPOT_LAST_WINNER, OnAnotherPlayerWin);
        }

        public override void OnRemove()
        {
            GameplayModel.JoinGameplayRoom -= View.FireMatchReady;
            GameplayModel.JackpotChanged -= View.FireJackpotUpdated;
            GameFinished.RemoveListener(OnGameFinished);
            RoomModel.RemoveVariableChangedHandler<SFSArray>(GameRoomVariable.JACKPOT_LAST_WINNER, OnAnotherPlayerWin);
        }

        private void OnGameFinished(IGameResult gameResult)
        {
            View.TintScreen();
        }

        private void OnAnotherPlayerWin(SFSArray lastWinner) 
        {
            // The handler is attached before the trigger so this animation's completion is caught,
            // and it removes itself after one call.
            ContextView.AnimationComplete += OnAnotherPlayerWinAnimationComplete;
            View.FireAnotherPlayerWin();
        }

        private void OnAnotherPlayerWinAnimationComplete()
        {
            // Dispatching only now lets the last-winner panel refresh after the win animation has
            // played.
            AnotherPlayerWinJackpot.Dispatch();
            ContextView.AnimationComplete -= OnAnotherPlayerWinAnimationComplete;
        }
    }
}
