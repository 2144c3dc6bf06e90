/*
 * Drives the jackpot challenge panel. It picks a goal item from the selected game, tracks the
 * first challenge condition for that item, and feeds the goal, progress, last winner and preview
 * into JackpotChallengeView. PostConstruct must run before Start and OnRegister, because both use
 * the condition it stores. Start paints the initial state, then starts the last-winner request and
 * the preview load, whose callbacks fill the view later. While the mediator is registered, each
 * ProgressIncreased event is turned into a delta against the value the view last stored, and that
 * delta is replayed as an animated update.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using strange.extensions.mediation.impl;

using com.telrania.dice.legends.util;
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.service.network.requsetbuilder;
using com.telrania.dice.legends.service.restclient;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.model.challenge;
using com.telrania.dice.legends.model.challenge.condition;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.dto;


namespace com.telrania.dice.legends.view.gameplay.jackpot
{
    public class JackpotChallengeMediator : EventMediator
    {
        [Inject]
        public JackpotChallengeView View { get; set; }

        [Inject]
        public IRestClient RestClient { get; set; }

        [Inject]
        public ILobbyModel LobbyModel { get; set; }

        [Inject]
        public IUserModel UserModel { get; set; }

        [Inject]
        public IUserService UserService { get; set; }

        [Inject]
        public IAssetProvider AssetProvider { get; set; }

        [Inject]
        public IChallengeModel ChallengeModel { get; set; }

        [Inject]
        public IRequestBuidler<ClientServiceRequestBuilder.RequestType> RequestBuidler { get; set; }

        private IChallengeProgress _challengeProgress;
        private IChallengeCondition _challengeCondition;
        private GameTemplateItem _goalItem;

        [PostConstruct]
        public void PostConstruct()
        {
            // Last item as default selected and other items have be collected
            _goalItem = LobbyModel.SelectedGame.Items
                .FirstOrDefault(i => !UserModel.Items.Any(j => Equals(j.ItemTemplate, i.ItemTemplate)))
                ?? LobbyModel.SelectedGame.Items.Last();

            _challengeProgress = ChallengeModel.GetChallengeProgress(_goalItem.ItemTemplate);
            _challengeCondition = _challengeProgress.Conditions.FirstOrDefault();
        }

        public void Start()
        {
            View.SetGoal(_challengeCondition.Goal);

            // With a stored value the bar animates from it to the current progress: stored 3 and
            // current 5 give a delta of 2, so the view tweens from 3 to 5. Without a stored value
            // the panel jumps straight to its completed state.
            if (View.ChallengeProgress.TryGetValue(_challengeCondition, out var progress))
                UpdateChallengeProgress(_challengeCondition.Progress - progress);
            else
                View.SetIsComplete();

            LoadLastWinner();

            try
            {
                AssetProvider.LoadAsset<GameObject>("Preview", _goalItem.ItemTemplate.PreviewBundleName, View.SetPreview);
            }
            catch (NullReferenceException e)
            {
                DlLogger.LogException(e);
            }
        }

        public override void OnRegister()
        {
            _challengeCondition.ProgressIncreased += UpdateChallengeProgress;
        }

        public override void OnRemove()
        {
            _challengeCondition.ProgressIncreased -= UpdateChallengeProgress;
        }

        public void LoadLastWinner()
        {
            var url = RequestBuidler.CreateRequest(ClientServiceRequestBuilder.RequestType.JackpotChallengeLastWinner).Build();
            var parameters = new Dictionary<string, object> { { "itemTemplateId", _goalItem.ItemTemplate.Id } };

            RestClient.Get(url, parameters, (ItemLastWinner u) =>
            {
                // The response can arrive after the view is destroyed; Unity's bool conversion of
                // a destroyed object is false, so the callback stops there.
                if (!View) return;
                View.SetLastWinner(u);
                if (u != null && !String.IsNullOrEmpty(u.UserImage))
                {
                    UserService.GetUserImage(u.UserImage, View.SetLastWinnerImage);
                }
            });
        }

        /// <summary>
        /// This is the event-handler form. The delta is the current progress minus the value in
        /// View.ChallengeProgress, so stored 4 and current 7 give 3.
        /// </summary>
        void UpdateChallengeProgress()
        {
            var oldProgress = View.ChallengeProgress[_challengeCondition];
            var newProgress = _challengeCondition.Progress;

            UpdateChallengeProgress(newProgress - oldProgress);
        }

        void UpdateChallengeProgress(int deltaProgress)
        {
            View.SetProgress(_challengeCondition.Progress, deltaProgress, _challengeCondition.Goal);
        }
    }
}
