/*
 * Switches the active social platform to Guest, and returns at once if Guest is already active.
 * Otherwise it stays retained until the proxy's PlatformChanged event, then removes its handler
 * and releases.
 */
using com.telrania.dice.legends.service.userservice.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.social
{
    public class SocialSelectGuestCommand : Command
	{
        [Inject]
        public ISocialPlatformProxy PlatformProxy { get; set; }

        public override void Execute()
        {
            if(PlatformProxy.ActivePlatformType == PlatformType.Guest)
            {
                return;
            }
            Retain();
            PlatformProxy.PlatformChanged += OnPlatformChanged;
            PlatformProxy.SelectPlatform(PlatformType.Guest);
        }

        private void OnPlatformChanged()
        {
            PlatformProxy.PlatformChanged -= OnPlatformChanged;
            Release();
        }
    }
}
