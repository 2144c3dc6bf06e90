/*
 * Looks up an asset's path and its bundle name from the asset's name.
 */
namespace com.telrania.dice.legends.view.common.components.api
{
    public interface IAssetRegistry
    {
        string GetAssetPath(string assetName);

        string GetAssetBundle(string assetName);
    }
}
