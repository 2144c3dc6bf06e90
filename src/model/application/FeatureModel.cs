/*
 * Holds the set of feature names enabled by the server. RequestState builds an AvailableFeatures
 * request, fetches it through the REST client, and replaces ActiveFeatures when the answer
 * differs, raising FeatureListChanged. Until a response arrives the set is empty, so
 * IsFeatureActive returns false for any name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.network.requsetbuilder;
using com.telrania.dice.legends.service.restclient;
using com.telrania.dice.legends.util;

namespace com.telrania.dice.legends.model.application
{
    public class FeatureModel : IFeatureModel
    {
        public event Action FeatureListChanged;

        [Inject]
        public IRequestBuidler<ClientServiceRequestBuilder.RequestType> RequestBuidler { get; set; }
        [Inject]
        public IRestClient RestService { get; set; }

        public HashSet<string> ActiveFeatures { get; private set; }

        public FeatureModel()
        {
            ActiveFeatures = new HashSet<string>();
        }

        public void RequestState()
        {
            string request = RequestBuidler.CreateRequest(ClientServiceRequestBuilder.RequestType.AvailableFeatures).Build();
            DlLogger.LogInfo(DlLogger.LogCategory.ClientService, "Request feature state");
            // Only the success callback is given, with null in the second argument; a response
            // with no feature list leaves the current set as it is.
            RestService.Get<AvailableFeaturesResponse>(request, null, response =>
            {
                if(response.Features == null)
                {
                    return;
                }

                DlLogger.LogInfo(DlLogger.LogCategory.ClientService, "Active features: " + string.Join(", ", response.Features.ToArray()));
                SetActiveFeatures(new HashSet<string>(response.Features));
            });
        }

        public bool IsFeatureActive(string feature)
        {
            return ActiveFeatures.Contains(feature);
        }

        private void SetActiveFeatures(HashSet<string> features)
        {
            // SetEquals compares contents only, so a repeated identical answer raises no event. A
            // different answer replaces the set instance rather than merging into it, and lookups
            // use the default case-sensitive string comparison.
            if (features.SetEquals(ActiveFeatures))
            {
                return;
            }

            ActiveFeatures = features;
            if (FeatureListChanged != null)
            {
                FeatureListChanged();
            }
        }
    }
}
