using System;
using com.telrania.dice.legends.view.common;

namespace com.telrania.dice.legends.view.ftue
{
    /// <summary>
    /// Checkpoints are keyed by a state name hash, the same int passed to CheckpointReached,
    /// SaveCheckpoint and LoadCheckpoint.
    /// </summary>
    public interface ITutorialController
    {
        /// <summary>
        /// Controller checkpoint event
        /// </summary>
        event Action<int> CheckpointReached;

        /// <summary>
        /// Controller completion event
        /// </summary>
        event Action Completed;

        /// <summary>
        /// Locks screen with input blocker
        /// </summary>
        void LockScreen();

        /// <summary>
        /// Unlocks screen
        /// </summary>
        void UnlockScreen();

        /// <summary>
        /// Passes current step explicitly
        /// </summary>
        void PassCurrentStep();

        /// <summary>
        /// Saved checkpoint, passes all steps to a special "Checkpoint" state
        /// </summary>
        /// <param name="stateNameHash"></param>
        void SaveCheckpoint(int stateNameHash);

        /// <summary>
        /// Loads checkpoint, starts controller from special "Checkpoint" state
        /// </summary>
        /// <param name="stateNameHash"></param>
        void LoadCheckpoint(int stateNameHash);
        
        /// <summary>
        /// Completes controller
        /// </summary>
        void Complete();
    }
}
