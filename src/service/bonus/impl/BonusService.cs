/*
 * Tracks how long until the next bonus can be collected, using server pushes, a REST request or a
 * successful collect, and counts that time down in a coroutine using real time. Listeners get the
 * remaining seconds once per step through WaitingTimeChanged and availability changes through
 * BonusAvailable. The push handler is registered after injection and removed in Dispose.
 */
using System;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.bonus.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.network.requsetbuilder;
using com.telrania.dice.legends.service.restclient;
using UnityEngine;
using System.Collections;

namespace com.telrania.dice.legends.service.bonus.impl
{
    public class BonusService : IDisposable, IBonusService, IBonusState
    {
        public event Action<bool> BonusAvailable;
        public event Action<int> WaitingTimeChanged;

        /// <summary>
        /// Handle of the running countdown. It is stopped before a new one starts, so only one
        /// coroutine changes _secondsLeft.
        /// </summary>
        private Coroutine _waitBonusAvailable;
        /// <summary>
        /// Remaining seconds; zero or below means the bonus can be collected.
        /// </summary>
        private float _secondsLeft;
        /// <summary>
        /// Real time of the last countdown step, so elapsed time is measured without
        /// Time.timeScale.
        /// </summary>
        private float _realtimeSinceStartup;

        [Inject]
        public IGameServer GameServer { get; set; }

        [Inject]
        public IRestClient RestService { get; set; }

        [Inject]
        public IRequestBuidler<ClientServiceRequestBuilder.RequestType> RequestBuidler { get; set; }

        [Inject]
        public ICoroutineManager CoroutineManager { get; set; }

        public bool IsBonusAvailable
        {
            get { return _secondsLeft <= 0; }
        }

        public int NextBonusWaitingTime { 
            // Rounded up: 2.1 seconds left shows as 3, and 0.4 shows as 1.
            get { return Mathf.CeilToInt(_secondsLeft); } 
        }

        public void Dispose()
        {
            GameServer.RemoveResponseHandler<AvailableBonusResponse>(ServiceType.BONUS, OnAvailableBonusResponse);
        }

        [PostConstruct]
        public void RegisterPushMessageHandlers()
        {
            GameServer.AddResponseHandler<AvailableBonusResponse>(ServiceType.BONUS, OnAvailableBonusResponse);
        }

        public void RequestBonusState()
        {
            var url = RequestBuidler.CreateRequest(ClientServiceRequestBuilder.RequestType.Bonus).Build();

            // The REST reply goes through the same handler as the push, so both reset the timer in
            // the same way.
            RestService.Get<AvailableBonusResponse>(url, null, OnAvailableBonusResponse);
        }

        public void CollectBonus(Action<bool> onResponse)
        {
            Action<CollectBonusResponse> request = r =>
            {
                // A failed collect leaves the timer and availability unchanged.
                if (r.Result.ErrorCode != ErrorCode.SUCCESS)
                {
                    onResponse(false);
                    return;
                }

                UpdateBonusTimer(r.NextCollectBonus);

                onResponse(true);

                if (BonusAvailable != null)
                {
                    // Sent after onResponse. For a new wait above zero, UpdateBonusTimer has
                    // already sent false, so listeners may receive false twice.
                    BonusAvailable(false);
                }
            };

            GameServer.SendRequest(ServiceType.BONUS, new CollectBonusRequest(), request);
        }

        private void OnAvailableBonusResponse(AvailableBonusResponse response)
        {
            UpdateBonusTimer(response.NextCollectBonus);
        }

        private void UpdateBonusTimer(int seconds)
        {
            _secondsLeft = seconds;
            _realtimeSinceStartup = Time.realtimeSinceStartup;

            if (_waitBonusAvailable != null)
            {
                CoroutineManager.StopCoroutine(_waitBonusAvailable);
            }

            // A new countdown makes the bonus unavailable until it ends, also when it was available
            // before the state arrived.
            if (!IsBonusAvailable && BonusAvailable != null)
            {
                BonusAvailable(false);
            }
            // With zero or fewer seconds the loop body never runs, so the coroutine clears its
            // handle at once and sends BonusAvailable(true).
            _waitBonusAvailable = CoroutineManager.StartCoroutine(UpdateTime());
        }

        public IEnumerator UpdateTime()
        {
            while (!IsBonusAvailable)
            {
                // Subtracts the real time since the previous step: with 10 seconds left and 1.02
                // elapsed, 8.98 remain and WaitingTimeChanged sends 9.
                _secondsLeft -= (Time.realtimeSinceStartup - _realtimeSinceStartup);
                _realtimeSinceStartup = Time.realtimeSinceStartup;

                if (WaitingTimeChanged != null)
                {
                    WaitingTimeChanged(NextBonusWaitingTime);
                }

                // The pause is measured in scaled time, but the subtraction above uses real
                // elapsed time, so late steps still count the full time.
                yield return new WaitForSeconds(1);   
            }

            _waitBonusAvailable = null;

            if (BonusAvailable != null)
            {
                BonusAvailable(IsBonusAvailable);
            }
        }

    }
}
