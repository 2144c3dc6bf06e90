/*
 * Performs the side effects that DialogContainerState decides on: loading a dialog prefab,
 * instantiating or reshowing it, hiding it and destroying it, each triggered by an event from the
 * state. Awake builds and configures the state before OnEnable attaches the handlers. The handlers
 * are detached while the object is disabled, so no effect runs then. SetLoader must be called
 * before a dialog needs loading; the mediator does this on registration. LoadingStart and
 * LoadingEnd bracket each prefab load with its asset name.
 */
using System;
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common.widgets;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.overlay.popup
{
    public class DialogContainer : View
    {
        [SerializeField]
        private RectTransform _container;
        
        private DialogContainerState _state;
        private IAssetProvider _loader;
        
        public event Action<string> LoadingStart;
        public event Action<string> LoadingEnd;
        
        protected override void Awake()
        {
            base.Awake();
            _state = new DialogContainerState();
            _state.Configure();
        }
        
        private void OnEnable()
        {
            _state.LoadDialogAssets += LoadDialogAssets;
            _state.InstantiateDialog += InstantiateDialog;
            _state.HideDialog += HideDialog;
            _state.DestroyDialog += DestroyDialog;
        }
        
        private void OnDisable()
        {
            _state.LoadDialogAssets -= LoadDialogAssets;
            _state.InstantiateDialog -= InstantiateDialog;
            _state.HideDialog -= HideDialog;
            _state.DestroyDialog -= DestroyDialog;
        }
        
        public void SetLoader(IAssetProvider loader)
        {
            _loader = loader;
        }
        
        public void ShowDialog(PopupData data)
        {
            _state.ShowDialog(data);
        }
        
        public void CloseDialog(string assetName)
        {
            _state.CloseDialog(assetName);
        }
        
        /// <summary>
        /// Runs when the state enters Loading. The loaded prefab is stored on the PopupData, so
        /// showing the same data again skips loading.
        /// </summary>
        private void LoadDialogAssets(DialogState dialog)
        {
            if (LoadingStart != null)
                LoadingStart(dialog.Data.AssetName);
            
            _loader.LoadAsset<GameObject>(dialog.Data.AssetName, dialog.Data.AssetBundleName,
                p =>
                {
                    dialog.Data.Prefab = p;

                    // A load that finishes after its dialog stopped being current only caches the
                    // prefab for later reuse and ends the loading notice.
                    if (_state.CurrentDialog != dialog)
                    {
                        if (LoadingEnd != null)
                            LoadingEnd(dialog.Data.AssetName);
                        return;
                    }
                    
                    // Release moves the state from Loading to OpenDialog, which instantiates the
                    // dialog before LoadingEnd is raised.
                    _state.Release();

                    if (LoadingEnd != null)
                        LoadingEnd(dialog.Data.AssetName);
                });
        }
        
        private void InstantiateDialog(DialogState dialog)
        {
            // An exception thrown by this handler reaches the state's SafeInvoke, which logs it
            // instead of rethrowing.
            if (dialog.Data.Prefab == null) throw new NullReferenceException();

            // A dialog coming back from the hidden stack keeps its instance, which is shown again
            // instead of being created a second time.
            if (dialog.Dialog != null)
                dialog.Dialog.Show();
            else
            {
                // A container given in the PopupData overrides the default _container.
                var instance = Instantiate(dialog.Data.Prefab, dialog.Data.Container ?? _container, false);
                dialog.Dialog = instance.GetComponent<AnimatedDialog>();
                // Lets the state learn when a dialog destroys itself rather than being destroyed
                // through DestroyDialog.
                dialog.Dialog.Destroyed += OnDialogDestroyed;

                var widget = instance.GetComponent<IWidget>();
                // Prefabs without an IWidget still open; they just receive no payload.
                if (widget != null)
                    widget.Setup(dialog.Data.Payload);
            }
        }
        
        private void HideDialog(DialogState dialogState)
        {
            dialogState.Dialog.Hide();
        }
        
        private void DestroyDialog(DialogState dialog)
        {
            // A dialog that was never instantiated, for example one closed while still loading,
            // has nothing to destroy.
            if (dialog.Dialog == null) return;
            // Detaching first means a destruction requested by the state is not reported back
            // through OnDialogDestroyed.
            dialog.Dialog.Destroyed -= OnDialogDestroyed;
            dialog.Dialog.DestroySelf();
        }
        
        private void OnDialogDestroyed(AnimatedDialog dialog)
        {
            // Each instance reports its destruction to the state only once.
            dialog.Destroyed -= OnDialogDestroyed;
            _state.OnDialogDestroyed(dialog);
        }

        /// <summary>
        /// Chosen per PopupData. HideCurrent hides the current dialog and shows it again after the
        /// new one closes. ShowAbove opens the new dialog over the still-visible current one.
        /// Enqueue waits until the current dialog and every hidden one are gone.
        /// </summary>
        public enum AppearMode
        {
            HideCurrent,
            ShowAbove,
            Enqueue
        }
    }
}
