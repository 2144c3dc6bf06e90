/*
 * Names the tabs of the profile view: profile, shakers and dice.
 */
namespace com.telrania.dice.legends.view.profile
{
    public enum Tab
    {
        Profile,
        Shakers,
        Dice
    }
}
