/*
 * Builds and caches challenge progress for each item of a game template, keyed by the item's
 * template. ObserveGameProgress skips items already tracked and hands the rest to
 * CreateGameplayChallenge. That method turns each item condition into a handler through the
 * factory, injects it and adds it to a new ChallengeProgress. GetChallengeProgress then looks the
 * result up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.challenge;
using com.telrania.dice.legends.model.challenge.condition;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.util;
using strange.extensions.injector.api;

namespace com.telrania.dice.legends.model.user
{
    public class ChallengeModel : IChallengeModel
    {
        private readonly IDictionary<ItemTemplate, IChallengeProgress> _challengeProgress =
            new Dictionary<ItemTemplate, IChallengeProgress>();

        [Inject]
        public IInjector Injector { get; set; }

        public void ObserveGameProgress(GameTemplate gameTemplate)
        {
            // A template with a null or empty item list creates nothing.
            if(gameTemplate.Items == null || !gameTemplate.Items.Any())
            {
                return;
            }

            foreach (var item in gameTemplate.Items)
            {
                IChallengeProgress progress;
                // TryGetValue serves only as a presence check; the out value is unused.
                if (_challengeProgress.TryGetValue(item.ItemTemplate, out progress))
                {
                    continue;
                }

                CreateGameplayChallenge(gameTemplate, item);
            }
        }

        private void CreateGameplayChallenge(GameTemplate gameTemplate, GameTemplateItem item)
        {
            var progress = new ChallengeProgress();
            foreach (var condition in item.ItemConditions)
            {
                ChallengeConditionHandler conditionHandler;
                try
                {
                    conditionHandler = CreateChallengeConditionHandler(condition, gameTemplate);
                }
                catch (Exception e)
                {
                    DlLogger.LogError(e);
                    // An unsupported condition drops the whole item: the return skips the Add, so
                    // nothing is cached and a later ObserveGameProgress tries that item again.
                    return;
                }

                Injector.Inject(conditionHandler, false);
                progress.AddCondition(conditionHandler);
            }

            _challengeProgress.Add(item.ItemTemplate, progress);
        }

        public IChallengeProgress GetChallengeProgress(ItemTemplate item)
        {
            // The indexer throws KeyNotFoundException for an item that was never observed or whose
            // creation failed.
            return _challengeProgress[item];
        }

        //Factory
        private ChallengeConditionHandler CreateChallengeConditionHandler(ItemCondition condition, GameTemplate gameTemplate)
        {
            // H2H_WIN, TOURNAMENT_WIN and JACKPOT_WIN all map to FinishGameHandler, which counts
            // wins of this template. Any other type throws, and CreateGameplayChallenge catches
            // that.
            switch (condition.ParameterType)
            {
                case ConditionParameterType.H2H_WIN:
                case ConditionParameterType.TOURNAMENT_WIN:
                case ConditionParameterType.JACKPOT_WIN:
                    return new FinishGameHandler(condition.Progress, condition.Goal, gameTemplate);
                default:
                    throw new Exception(string.Format("Unsupported condition type: {0}", condition.ParameterType));
            }
        }
    }
}
