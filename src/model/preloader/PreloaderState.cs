/*
 * Drives application startup through a Stateless state machine. It first authenticates with the
 * social platform, then logs in to the client service and loads the user and tutorial state. Next
 * it preloads the login, gameplay-tutorial or lobby scene, and finally preloads the remaining
 * scenes in the background. External events from the login notifier, the user model and the
 * tutorial service call FireTriggerSuccess or FireTriggerFail to advance the machine. Each state
 * subscribes these handlers on entry and removes them on exit, so an event only moves the machine
 * while it is in the state that expects it.
 */
using System;
using System.Collections.Generic;

using com.telrania.dice.legends.controller.common;
using com.telrania.dice.legends.controller.ftue;
using com.telrania.dice.legends.controller.network;
using com.telrania.dice.legends.controller.preloader;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.ftue;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.preloader;

using Stateless;

using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace com.telrania.dice.legends.model.preloader
{
	public class PreloaderState
	{
		public enum State
		{
			AuthenticateSocialPlatform,
			PreloadScene,
			PreloadGameplayTutorial,
			PreloadLogin,
			PreloadLobby,
			LoginClientService,
			LoadUserState,
			SceneTransition
		}

		public enum Trigger
		{
			Success,
			Fail
		}

		private StateMachine<PreloaderState.State, PreloaderState.Trigger> _stateMachine;

		[Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
		public IEventDispatcher Dispatcher { get; set; }

		[Inject(PreloaderContext.Variable.ScenePreloadingOrder)]
		public IEnumerable<string> ScenePreloadingOrder { get; set; }

		[Inject]
		public IUserModel UserModel { get; set; }

		[Inject]
		public ISocialPlatformNotifier LoginNotifier { get; set; }

		[Inject]
		public ITutorialService TutorialService { get; set; }

		[Inject(PreloaderContext.Variable.GameplayTutorialName)]
		public string GameplayTutorialName { get; set; }

		[Inject]
		public ApplicationSignal.PreloadStart PreloadStart { get; set; }

		[Inject]
		public ApplicationSignal.PreloadComplete PreloadComplete { get; set; }

		[Inject]
		public ISocialPlatformProxy SocialPlatform { get; set; }

		[PostConstruct]
		public void Configure()
		{
			// The machine is created already in this state, so its entry actions never run; that
			// is why the login handlers are subscribed at the end of Configure instead of in an
			// OnEntry.
			_stateMachine = new StateMachine<State, Trigger>(State.AuthenticateSocialPlatform);

			_stateMachine.Configure(State.AuthenticateSocialPlatform)
				.OnExit(() => LoginNotifier.LoginFailed -= FireTriggerFail)
				.OnExit(() => LoginNotifier.LoginCanceled -= FireTriggerFail)
				.OnExit(() => LoginNotifier.LoginSuccess -= FireTriggerSuccess)
				.OnExit(t =>
				{
					// Only a failed or cancelled social login leads to PreloadLogin, and in that
					// case the selected platform is reset to None.
					if (t.Destination == State.PreloadLogin) {
						SocialPlatform.SelectPlatform(PlatformType.None);
					}
				})
				.Permit(Trigger.Success, State.LoginClientService)
				.Permit(Trigger.Fail, State.PreloadLogin);

			_stateMachine.Configure(State.LoginClientService)
				.OnEntry(()	=> UserModel.SessionChanged += FireTriggerSuccess)
				.OnExit(() => UserModel.SessionChanged -= FireTriggerSuccess)
				.OnEntry(() => Dispatcher.Dispatch(typeof(LoginClientServiceCommand)))
				.Permit(Trigger.Success, State.LoadUserState);

			_stateMachine.Configure(State.LoadUserState)
				.OnEntry(() => TutorialService.TutorialStateLoaded += FireTriggerSuccess)
				.OnExit(() => TutorialService.TutorialStateLoaded -= FireTriggerSuccess)
				.OnEntry(() => Dispatcher.Dispatch(typeof(LoadTutorialStateCommand)))
				.OnEntry(() => Dispatcher.Dispatch(typeof(RequestUserStateCommand)))
				.PermitDynamic(
					Trigger.Success,
					() => { return TutorialService.IsPassed(GameplayTutorialName) ? State.PreloadLobby : State.PreloadGameplayTutorial; });

			// This superstate is shared by the three scene substates, which inherit its Success
			// transition. Entering any of them from outside runs PreloadStart before the
			// substate's own scene command, and leaving for SceneTransition runs PreloadComplete.
			_stateMachine.Configure(State.PreloadScene)
				.Permit(Trigger.Success, State.SceneTransition)
				.OnEntry(PreloadStart.Dispatch)
				.OnExit(PreloadComplete.Dispatch);

			_stateMachine.Configure(State.PreloadLogin)
				.SubstateOf(State.PreloadScene)
				.OnEntry(() => Dispatcher.Dispatch(typeof(PreloadSceneCommand), Scene.Login))
				.OnEntry(() => TimeTracker.StartTimer(TimeTracker.Elements.LoginScreen))
				.OnExit(() => TimeTracker.CompleteTimer(TimeTracker.Elements.LoginScreen, true));

			_stateMachine.Configure(State.PreloadGameplayTutorial)
				.SubstateOf(State.PreloadScene)
				.OnEntry(() => Dispatcher.Dispatch(typeof(PreloadSceneCommand), Scene.TutorialJackpotGameplay));

			_stateMachine.Configure(State.PreloadLobby)
				.SubstateOf(State.PreloadScene)
				.OnEntry(() => Dispatcher.Dispatch(typeof(PreloadSceneCommand), Scene.Lobby))
				.OnEntry(() => TimeTracker.StartTimer(TimeTracker.Elements.MainLobby))
				.OnExit(() => TimeTracker.CompleteTimer(TimeTracker.Elements.MainLobby, true));

			// SceneTransition permits no triggers, so it is the final state.
			_stateMachine.Configure(State.SceneTransition)
				.OnEntry(() => Dispatcher.Dispatch(typeof(PreloadScenesInBackgroundCommand), ScenePreloadingOrder));

			_stateMachine.OnTransitioned(t => DlLogger.LogInfo(DlLogger.LogCategory.Application, String.Format("preloader state {0} -> {1}", t.Source, t.Destination)));

			LoginNotifier.LoginFailed += FireTriggerFail;
			LoginNotifier.LoginCanceled += FireTriggerFail;
			LoginNotifier.LoginSuccess += FireTriggerSuccess;
		}

		/// <summary>
		/// Fail is permitted only in AuthenticateSocialPlatform; elsewhere Stateless throws for the
		/// unpermitted trigger, because no unhandled-trigger handler is set.
		/// </summary>
		public void FireTriggerFail()
		{
			_stateMachine.Fire(Trigger.Fail);
		}

		public void FireTriggerSuccess()
		{
			_stateMachine.Fire(Trigger.Success);
		}
	}
}
