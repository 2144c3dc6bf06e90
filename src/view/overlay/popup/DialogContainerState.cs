/*
 * Decides which popup dialog is on screen and what happens to the others, using a Stateless
 * machine. ShowDialog and CloseDialog requests fire triggers, as do the dialog instances' own
 * TransitionComplete, CloseDialog and destruction notices. The resulting entry and exit actions
 * raise the events that a DialogContainer turns into actual loading, instantiating, hiding and
 * destroying. Dialogs waiting behind the current one live on a stack, or in a FIFO queue for
 * Enqueue mode, and entering Idle picks the next one from them if any. Configure must run before
 * dialogs are shown or closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.util;
using Stateless;
using UnityEngine;

namespace com.telrania.dice.legends.view.overlay.popup
{
    public class DialogContainerState
    {
        public enum State
        {
            Loading,
            OpenDialog,
            ShowDialog,
            HideDialog,
            CloseDialog,
            Idle
        }

        public enum Trigger
        {
            LoadAssets,
            OpenDialog,
            CloseDialog,
            HideDialog,
            Release,
            Restore
        }
        
        private StateMachine<State, Trigger> _stateMachine;

        /// <summary>
        /// Dialogs to return to, top first. ShowDialog also pushes the new dialog on top, so the
        /// next entry into Idle pops and opens it.
        /// </summary>
        private readonly Stack<DialogState> _hiddenDialogs = new Stack<DialogState>();
        /// <summary>
        /// Enqueue-mode dialogs, opened in arrival order and only once the stack is empty.
        /// </summary>
        private readonly Queue<DialogState> _dialogQueue = new Queue<DialogState>();
        
        public event Action<DialogState> InstantiateDialog;
        public event Action<DialogState> DestroyDialog;
        public event Action<DialogState> HideDialog;
        public event Action<DialogState> LoadDialogAssets;
        
        /// <summary>
        /// The dialog the machine is acting on; it becomes null only when Idle finds nothing left
        /// to show.
        /// </summary>
        public DialogState CurrentDialog { get; private set; }
        
        
        

        public void ShowDialog(PopupData data)
        {
            var dialogState = new DialogState(data);

            // A PopupData that is already current, hidden or queued is ignored, so a repeated
            // request doesn't open a second copy.
            if (IsDialogExists(data))
            {
                DlLogger.LogWarning(DlLogger.LogCategory.Popups, $"This dialog was already opened: {data.AssetName}");
                return;
            }
            
            if (CurrentDialog == null)
                SetAndShowCurrentDialog(dialogState);
            else if (_stateMachine.IsInState(State.CloseDialog) || _stateMachine.IsInState(State.HideDialog))
            {
                // During a hide or close animation, the new dialog is pushed and Release cuts the
                // animation short. The exit actions finish the old dialog, and Idle then pops the
                // new one.
                _hiddenDialogs.Push(dialogState);
                Release();
            }
            else
            {
                switch (data.AppearMode)
                {
                    case DialogContainer.AppearMode.HideCurrent:
                        // The current dialog goes under the new one. HideDialog plays the hide
                        // animation; on completion, Idle pops and opens the new dialog while the
                        // old one waits to be reshown.
                        _hiddenDialogs.Push(CurrentDialog);
                        _hiddenDialogs.Push(dialogState);
                        _stateMachine.Fire(Trigger.HideDialog);
                        break;

                    case DialogContainer.AppearMode.ShowAbove:
                        // Same stacking, but OpenDialog leads straight to Idle without hiding, so
                        // the old instance stays visible under the new one. When it is popped
                        // later, its still-active instance goes directly to ShowDialog.
                        _hiddenDialogs.Push(CurrentDialog);
                        _hiddenDialogs.Push(dialogState);
                        _stateMachine.Fire(Trigger.OpenDialog);
                        break;

                    // Nothing changes on screen now; OnIdle dequeues this dialog once the stack is
                    // empty.
                    case DialogContainer.AppearMode.Enqueue:
                        _dialogQueue.Enqueue(dialogState);
                        break;
                        
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        private bool IsDialogExists(PopupData data)
        {
            return (CurrentDialog != null && CurrentDialog.Data == data)
                   || _hiddenDialogs.Any(d => d.Data == data)
                   || _dialogQueue.Any(d => d.Data == data);
        }

        private void SetAndShowCurrentDialog(DialogState dialogState)
        {
            CurrentDialog = dialogState;
            // A prefab cached by an earlier load skips Loading, so only the first request for a
            // PopupData loads.
            _stateMachine.Fire(CurrentDialog.Data.Prefab == null ? Trigger.LoadAssets : Trigger.OpenDialog);
        }

        private void CloseCurrentDialog()
        {
            DlLogger.Log(DlLogger.LogLevel.Info, DlLogger.LogCategory.Popups, $"Close current dialog: {CurrentDialog.Data.AssetName}");
            // Fired before the animation starts, so the CloseDialog state's TransitionComplete
            // handler is attached when the animation finishes. A dialog still loading has no
            // instance and moves to Idle instead.
            _stateMachine.Fire(Trigger.CloseDialog);
            
            var dialog = CurrentDialog.Dialog;
            if (dialog != null)
                dialog.HideWithAnimation();
        }
        
        public void CloseDialog(string assetName)
        {
            DlLogger.Log(DlLogger.LogLevel.Info, DlLogger.LogCategory.Popups, $"Close dialog: {assetName}");
            
            if (CurrentDialog != null && CurrentDialog.Data.AssetName == assetName)
                CloseCurrentDialog();
            else
            {
                // Only the first match from the top is removed, and queued dialogs aren't
                // searched.
                var dialog = _hiddenDialogs.FirstOrDefault(d => d.Data.AssetName == assetName);
                if (dialog != null)
                {
                    // Stack enumeration runs top to bottom, so the filtered list is reversed
                    // before pushing back. For [C, B, A] with B removed, Reverse gives [A, C], and
                    // pushing A then C restores C on top.
                    var remaining = _hiddenDialogs.Where(d => d != dialog).Reverse().ToArray();
                    _hiddenDialogs.Clear();
                    foreach (var d in remaining)
                        _hiddenDialogs.Push(d);
                }
                // Raised even when the dialog was never instantiated; DialogContainer then has
                // nothing to destroy.
                if (dialog != null && DestroyDialog != null)
                    DestroyDialog(dialog);
            }
        }

        public void OnDialogDestroyed(AnimatedDialog dialog)
        {
            DlLogger.Log(DlLogger.LogLevel.Info, DlLogger.LogCategory.Popups, $"Dialog destroyed: {dialog.Name}");
            
            // Called when an instance that DialogContainer still listens to is destroyed, which
            // excludes destructions the state itself requested.
            if (CurrentDialog != null && CurrentDialog.Dialog == dialog)
                Release();
            else if (_hiddenDialogs.Any(d => d.Dialog == dialog))
            {
                // Every dialog stacked above the destroyed one is destroyed too. For current D and
                // stack [C, B, A] with B destroyed: C is destroyed, B is popped and dropped, D is
                // closed, and A is shown next.
                while (_hiddenDialogs.Count > 0)
                {
                    var hiddenDialog = _hiddenDialogs.Pop();
                    if (hiddenDialog.Dialog == dialog) break;

                    if (DestroyDialog != null)
                        DestroyDialog(hiddenDialog);
                }
                CloseCurrentDialog();
            }
        }

        public void Release()
        {
            _stateMachine.Fire(Trigger.Release);
        }

        /// <summary>
        /// Null-checks the event and logs any exception from a handler, so a failing handler cannot
        /// abort the transition in progress.
        /// </summary>
        private void SafeInvoke<T>(Action<T> action, T arg)
        {
            if (action == null) return;
            
            try
            {
                action(arg);
            }
            catch (Exception ex)
            {
                DlLogger.LogError(ex);
            }
        }

        public void Configure()
        {
            // Starts in Idle without running OnIdle. Stateless throws InvalidOperationException
            // for a trigger not permitted in the current state, for example CloseDialog while in
            // HideDialog.
            _stateMachine = new StateMachine<State, Trigger>(State.Idle);

            // An instance that is still active, as one left visible by ShowAbove, goes straight to
            // ShowDialog; otherwise OpenDialog creates or reshows it.
            _stateMachine.Configure(State.Idle)
                .PermitDynamic(Trigger.OpenDialog, () => IsCurrentDialogActive() ? State.ShowDialog : State.OpenDialog)
                .Permit(Trigger.LoadAssets, State.Loading)
                .OnEntry(OnIdle);
            
            // Release comes from the load callback in DialogContainer. Any other trigger abandons
            // the load and returns to Idle, and the late callback then only caches the prefab.
            _stateMachine.Configure(State.Loading)
                .Permit(Trigger.Release, State.OpenDialog)
                .Permit(Trigger.HideDialog, State.Idle)
                .Permit(Trigger.CloseDialog, State.Idle)
                .Permit(Trigger.OpenDialog, State.Idle)
                .OnEntry(() => SafeInvoke(LoadDialogAssets, CurrentDialog));


            // Stays here until the dialog's TransitionComplete fires Release. The OpenDialog
            // trigger leads to Idle, so a ShowAbove request opens the new dialog without touching
            // this one.
            _stateMachine.Configure(State.OpenDialog)
                .Permit(Trigger.Release, State.ShowDialog)
                .Permit(Trigger.HideDialog, State.HideDialog)
                .Permit(Trigger.CloseDialog, State.CloseDialog)
                .Permit(Trigger.OpenDialog, State.Idle)
                .OnEntry(() => {
                    SafeInvoke(InstantiateDialog, CurrentDialog);
                    CurrentDialog.Dialog.TransitionComplete += Release;
                })
                .OnExit(() => CurrentDialog.Dialog.TransitionComplete -= Release);


            // The dialog's own CloseDialog event can close it only while it is fully shown.
            _stateMachine.Configure(State.ShowDialog)
                .Permit(Trigger.Release, State.Idle)
                .Permit(Trigger.HideDialog, State.HideDialog)
                .Permit(Trigger.CloseDialog, State.CloseDialog)
                .Permit(Trigger.OpenDialog, State.Idle)
                .OnEntry(() => { CurrentDialog.Dialog.CloseDialog += CloseCurrentDialog; })
                .OnExit(() => { CurrentDialog.Dialog.CloseDialog -= CloseCurrentDialog; });


            // Exit raises HideDialog, which deactivates the instance but keeps it for reshowing;
            // exit also runs when a new request cuts the animation short.
            _stateMachine.Configure(State.HideDialog)
                .Permit(Trigger.Release, State.Idle)
                .OnEntry(() => CurrentDialog.Dialog.HideWithAnimation())
                .OnEntry(() => CurrentDialog.Dialog.TransitionComplete += Release)
                .OnExit(() => CurrentDialog.Dialog.TransitionComplete -= Release)
                .OnExit(() => SafeInvoke(HideDialog, CurrentDialog));


            // The hide animation is started by CloseCurrentDialog after this state is entered;
            // exit raises DestroyDialog to remove the instance.
            _stateMachine.Configure(State.CloseDialog)
                .Permit(Trigger.Release, State.Idle)
                .OnEntry(() => CurrentDialog.Dialog.TransitionComplete += Release)
                .OnExit(() => CurrentDialog.Dialog.TransitionComplete -= Release)
                .OnExit(() => SafeInvoke(DestroyDialog, CurrentDialog));

            _stateMachine.OnTransitioned(LogStateTransition);
        }
        
        /// <summary>
        /// Hidden dialogs take priority over queued ones.
        /// </summary>
        private void OnIdle()
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Popups, "Hidden dialogs: " + string.Join(", ", _hiddenDialogs.Select(d => d.Data.AssetName).ToArray()));

            if (_hiddenDialogs.Any())
            {
                SetAndShowCurrentDialog(_hiddenDialogs.Pop());
                DlLogger.LogInfo(DlLogger.LogCategory.Popups, $"Open dialog from stack: {CurrentDialog.Data.AssetName}");
            }
            else if (_dialogQueue.Any())
            {
                SetAndShowCurrentDialog(_dialogQueue.Dequeue());
                DlLogger.LogInfo(DlLogger.LogCategory.Popups, $"Open dialog from queue: {CurrentDialog.Data.AssetName}");
            }
            else
                CurrentDialog = null;
        }
        
        private bool IsCurrentDialogActive()
        {
            return CurrentDialog.Dialog != null && CurrentDialog.Dialog.IsActive;
        }

        private void LogStateTransition(StateMachine<State, Trigger>.Transition transition)
        {
            var message =
                $"Dialog container state transition: {transition.Source} -> {transition.Destination} trigger: {transition.Trigger}";
            DlLogger.Log(DlLogger.LogLevel.Info, DlLogger.LogCategory.Popups, message);
        }
    }
}
