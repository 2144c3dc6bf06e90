/*
 * Switches the active social platform to Facebook, and does nothing if Facebook is already active.
 * Otherwise the command stays retained until the proxy raises PlatformChanged, then removes its
 * handler and releases.
 */
using com.telrania.dice.legends.service.userservice.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.social
{
    public class SocialSelectFacebookCommand : Command
    {
        [Inject]
        public ISocialPlatformProxy PlatformProxy { get; set; }

        public override void Execute()
        {
            if(PlatformProxy.ActivePlatformType == PlatformType.Facebook)
            {
                return;
            }
            Retain();
            // The handler is subscribed before SelectPlatform is called, so a change event raised
            // during that call is still caught.
            PlatformProxy.PlatformChanged += OnPlatformChanged;
            PlatformProxy.SelectPlatform(PlatformType.Facebook);
        }

        private void OnPlatformChanged()
        {
            PlatformProxy.PlatformChanged -= OnPlatformChanged;
            Release();
        }
    }
}
