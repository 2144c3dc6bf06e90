/*
 * Maps the two asset request kinds to their download paths and passes them, with the Asset
 * service, to the shared base builder, which joins each path onto that service's endpoint.
 */
using System.Collections.Generic;

namespace com.telrania.dice.legends.model.config
{
    public class AssetServiceRequestBuilder : RequestBuilder<AssetServiceRequestBuilder.RequestType>
    {
        private static readonly IDictionary<RequestType, string> RequestSuffix = new Dictionary<RequestType, string>
        {
            {RequestType.AssetBundle, "api/asset/bundle/download"},
            {RequestType.StaticAsset, "api/asset/static/download"}
        };

        public AssetServiceRequestBuilder() : base(Service.Asset, RequestSuffix)
        {
        }
        
        public enum RequestType
        {
            AssetBundle,
            StaticAsset
        }
    }
}
