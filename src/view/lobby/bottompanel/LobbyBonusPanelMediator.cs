/*
 * Keeps the hourly bonus panel in step with the bonus state and collects the bonus on click.
 * OnRegister subscribes the view to availability and waiting-time events, then pushes the current
 * state once; OnRemove drops both subscriptions. A successful collect response records an
 * analytics event and plays particles.
 */
using com.telrania.dice.legends.model.lobby;
using com.telrania.dice.legends.service.bonus.api;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.lobby.bottompanel
{
    public class LobbyBonusPanelMediator : EventMediator
    {
        [Inject] public LobbyBonusPanelView View { get; set; }
        [Inject] public IBonusService BonusService { get; set; }
        [Inject] public IBonusState BonusState { get; set; }
        [Inject] public MainLobbyState State { get; set; }

        public override void OnRegister()
        {
            View.CollectButton.onClick.AddListener(OnButton);

            BonusState.BonusAvailable += View.ToggleButton;
            BonusState.WaitingTimeChanged += View.UpdateWaitingTime;

            // The countdown text is written only while the bonus is unavailable. When the bonus is
            // available, the ToggleButton call below sets the available message instead.
            if (!BonusState.IsBonusAvailable)
            {
                View.UpdateWaitingTime(BonusState.NextBonusWaitingTime);
            }

            View.ToggleButton(BonusState.IsBonusAvailable);
        }

        public override void OnRemove()
        {
            BonusState.BonusAvailable -= View.ToggleButton;
            BonusState.WaitingTimeChanged -= View.UpdateWaitingTime;
        }

        public void OnButton()
        {
            BonusService.CollectBonus(OnCollectBonusResponse);
        }

        /// <summary>
        /// A failed collect leaves the panel as it is and sends no analytics event or particles.
        /// </summary>
        private void OnCollectBonusResponse(bool success)
        {
            if (!success)
            {
                return;
            }

            GoogleAnalytics.Client.SendEventHit("Lobby", "Hourly Bonus Collected", string.Empty, -1, false);
            View.EmitParticles();
        }
    }
}
