/*
 * Hooks the screen animator into the gameplay state machine: entering the Entrance state fires the
 * animator's match-ready animation. The hook is set up once, when the mediator registers.
 */
using com.telrania.dice.legends.model.game;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.view.gameplay.common;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.gameplay.headtohead
{
    public class H2HScreenAnimatorMediator : EventMediator
    {
        [Inject]
        public GameplayScreenAnimator View { get; set; }

        [Inject]
        public IGameplayState GameplayState { get; set; }

        public override void OnRegister()
        {
            GameplayState.Configure(State.Entrance)
                .OnEntry(View.FireMatchReady);
        }

    }
}
