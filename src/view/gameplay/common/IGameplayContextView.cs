using System;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.common
{
    /// <summary>
    /// EngineTick passes a float per tick, which listeners use to drive time-based updates.
    /// </summary>
    public interface IGameplayContextView
    {
        /// <summary>
        /// Gameplay context engine tick event
        /// </summary>
        event Action<float> EngineTick;
        
        /// <summary>
        /// Gameplay context animation complete event
        /// </summary>
        event Action AnimationComplete;
        
        /// <summary>
        /// Gameplay context transform
        /// </summary>
        Transform Transform { get; }
    }
}
