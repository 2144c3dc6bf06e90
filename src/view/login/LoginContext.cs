/*
 * Strange context for the login scene. It binds the login button view and the audio mixer view to
 * their mediators, so each gets a mediator when it registers here.
 */
using strange.extensions.context.impl;
using strange.extensions.injector.api;

using com.telrania.dice.legends.view.login.components;
using com.telrania.dice.legends.view.audio;

using UnityEngine;

namespace com.telrania.dice.legends.view.login
{
    public class LoginContext : MVCSContext
    {
        public LoginContext(MonoBehaviour view, bool autoMapping) : base(view, autoMapping)
        {
        }

        protected override void mapBindings()
        {
            mediationBinder.Bind<LoginButtons>().ToMediator<LoginButtonsMediator>();
            mediationBinder.Bind<DlAudioMixer>().ToMediator<AudioMixerMediator>();
        }
    }
}
