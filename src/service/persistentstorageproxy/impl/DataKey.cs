/*
 * Sixteen storage key names whose integers follow declaration order from 0, so Guest1 to Guest5
 * are 3 to 7. Inserting or reordering a member shifts the integer of every later name.
 */
namespace com.telrania.dice.legends.service.persistentstorageproxy.impl
{
    public enum DataKey
    {
	    ActiveLoginType,
        GuestAuthToken,
        SelectedGuest,
        Guest1,
        Guest2,
        Guest3,
        Guest4,
        Guest5,
        ConfigPath,
        FacebookLoginData,
        IsAlreadyMerged,
        TutorialState,
        AssetBundleManifest,
        MuteSound,
        MuteMusic,
        LocalStoragePath
    }
}
