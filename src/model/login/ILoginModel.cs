/*
 * Holds a config path string and the selected social platform type, both readable and writable.
 */
using com.telrania.dice.legends.service.userservice.api;

namespace com.telrania.dice.legends.model.login
{
    public interface ILoginModel
    {
        string ConfigPath { get; set; }
        PlatformType SocialPlatform { get; set; }
    }
}
