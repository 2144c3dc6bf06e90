namespace com.telrania.dice.legends.view.common.widgets
{
    /// <summary>
    /// Gives the prefab name of a widget, which is also the key the asset registries look its
    /// bundle up by. Each popup prefab is named after its Widget member.
    /// </summary>
    public static class AssetName
    {
        public static string GetAssetName(this Widget widget)
        {
            return widget.ToString();
        }
    }
}
