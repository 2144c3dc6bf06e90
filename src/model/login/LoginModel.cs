using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using com.telrania.dice.legends.service.userservice.api;

namespace com.telrania.dice.legends.model.login
{
    public class LoginModel : ILoginModel
    {
        public LoginModel()
        {
        }

        public string ConfigPath { get; set; }

        public PlatformType SocialPlatform { get; set; }

        [Inject]
        public IPersistentStorage<DataKey> PersistentStorage { get; set; }

        [PostConstruct]
        public void LoadStoredSocialPlatformType()
        {
            // The stored int is cast back to PlatformType; no platform is selected when nothing
            // was saved.
            SocialPlatform = PersistentStorage.HasKey(DataKey.ActiveLoginType) ? (PlatformType) PersistentStorage.LoadData<int>(DataKey.ActiveLoginType) : PlatformType.None;
            // A config location kept on the device replaces the built-in network config URL.
            ConfigPath = PersistentStorage.HasKey(DataKey.ConfigPath) ? PersistentStorage.LoadData<string>(DataKey.ConfigPath) : null;
        }
    }
}
