/*
 * Contract for a gift row view that reports whether it is collected or daily, and raises
 * CanRemove.
 */
using System;
using UnityEngine;

namespace com.telrania.dice.legends.view.gifts.collect
{
    public interface IGiftItemView
    {
        bool IsCollected { get; }
        GameObject gameObject { get; }

        bool IsDaily { get; }

        event Action CanRemove;
    }
}
