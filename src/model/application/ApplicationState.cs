/*
 * Tracks the application's lifecycle (Startup, Loading, Idle, Paused) as a Stateless state machine
 * and drives scene changes from injected signals. Two PostConstruct methods run after injection:
 * one sets up the transitions and the other subscribes to the signals, and both must run before
 * any signal fires. Each scene load pushes the scene being left onto a history stack, and
 * UnloadScene pops it to go back. The asynchronous loads fire Complete when the asset provider
 * finishes, which moves Loading to Idle.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.util;
using Stateless;
using UnityEngine;

namespace com.telrania.dice.legends.model.application
{
    public class ApplicationState : StateMachine<ApplicationState.State, ApplicationState.Trigger>
    {
        #region Fields

        public enum State
        {
            Startup,
            Loading,
            Idle,
            Paused
        }

        public enum Trigger
        {
            Pause,
            Unpause,
            LoadScene,
            Complete
        }

        /// <summary>
        /// Written on entry to Paused so Unpause can go back there. Re-entry from Paused via
        /// Complete stores Idle: Loading, then Pause saves Loading, then Complete saves Idle, so
        /// Unpause ends in Idle.
        /// </summary>
        private State _stateBeforePause;

        /// <summary>
        /// Holds the scenes left by each LoadScene and LoadSceneAsync; the first push stores
        /// whatever CurrentScene held before any load.
        /// </summary>
        private readonly Stack<Scene> _sceneTransitionHistory = new Stack<Scene>();

        #endregion

        public ApplicationState()
            : base(State.Startup)
        {
            OnTransitioned(LogTransition);
        }

        #region Inject

        [Inject]
        public SceneSignal.LoadSceneAsync LoadSceneAsyncSignal { get; set; }

        [Inject]
        public SceneSignal.LoadScene LoadSceneSignal { get; set; }

        [Inject]
        public SceneSignal.UnloadScene UnloadSceneSignal { get; set; }

        [Inject]
        public IAssetProvider AssetProvider { get; set; }

        [Inject]
        public ApplicationSignal.PreloadComplete PreloadComplete { get; set; }

        #endregion

        #region Properties

        public Scene CurrentScene { get; set; }

        #endregion

        #region StateMachine

        [PostConstruct]
        public void Configure()
        {
            // From Startup, Pause, Unpause and Complete all lead to Idle, and only LoadScene leads
            // to Loading.
            Configure(State.Startup).
                Permit(Trigger.Unpause, State.Idle).
                Permit(Trigger.Pause, State.Idle).
                Permit(Trigger.Complete, State.Idle).
                Permit(Trigger.LoadScene, State.Loading);

            // Unpause and Complete are ignored in Idle, so stray ones leave the state unchanged.
            Configure(State.Idle).
                Permit(Trigger.Pause, State.Paused).
                Permit(Trigger.LoadScene, State.Loading).
                Ignore(Trigger.Unpause).
                Ignore(Trigger.Complete);

            Configure(State.Paused).
                OnEntry(t => { _stateBeforePause = t.Source == State.Paused ? State.Idle : t.Source; }).
                Ignore(Trigger.Pause).
                PermitReentry(Trigger.Complete).
                PermitDynamic(Trigger.Unpause, () => _stateBeforePause);

            // Pause is allowed mid-load; the load's later Complete is then absorbed by Paused's
            // re-entry rule.
            Configure(State.Loading).
                Ignore(Trigger.Unpause).
                Permit(Trigger.Pause, State.Paused).
                Permit(Trigger.Complete, State.Idle);
        }

        #endregion

        #region Signal Handling

        [PostConstruct]
        public void AddSignalHandlers()
        {
            // Preload completion moves Startup to Idle. The synchronous LoadSceneSignal fires no
            // trigger, so it leaves the state unchanged.
            PreloadComplete.AddListener(() => Fire(Trigger.Complete));
            LoadSceneAsyncSignal.AddListener((scene) => Fire(Trigger.LoadScene));
            LoadSceneAsyncSignal.AddListener(LoadSceneAsync);
            LoadSceneSignal.AddListener(LoadScene);
            UnloadSceneSignal.AddListener(UnloadScene);
        }

        #endregion

        #region Service

        public void LogTransition(Transition transition)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Application, string.Format("Application state transition {0} -> {1}. trigger: {2}", transition.Source, transition.Destination, transition.Trigger));
        }

        /// <summary>
        /// Sets CurrentScene right away, before the load finishes. The completion callback fires
        /// Complete and logs any exception from the state machine instead of letting it reach the
        /// asset provider.
        /// </summary>
        private void LoadSceneAsync(Scene scene)
        {
            _sceneTransitionHistory.Push(CurrentScene);
            AssetProvider.LoadSceneAsync(scene.ToString(), () =>
            {
                try
                {
                    Fire(Trigger.Complete);
                }
                catch(Exception e)
                {
                    DlLogger.LogError(e);
                }
            });

            CurrentScene = scene;
        }

        /// <summary>
        /// This synchronous variant records history and switches CurrentScene but fires no trigger.
        /// </summary>
        private void LoadScene(Scene scene)
        {
            _sceneTransitionHistory.Push(CurrentScene);
            AssetProvider.LoadScene(scene.ToString());

            CurrentScene = scene;
        }

        /// <summary>
        /// Loads the scene from the top of the history asynchronously and fires Complete when done.
        /// An empty history makes Pop throw InvalidOperationException.
        /// </summary>
        private void UnloadScene()
        {
            var scene = _sceneTransitionHistory.Pop();

            AssetProvider.LoadSceneAsync(scene.ToString(), () =>
            {
                try
                {
                    Fire(Trigger.Complete);
                }
                catch (Exception e)
                {
                    DlLogger.LogError(e);
                }
            });

            CurrentScene = scene;
        }

        #endregion
    }
}
