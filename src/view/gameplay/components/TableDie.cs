/*
 * Represents one die on the table, holding its face value and rotating the model so that face
 * shows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace com.telrania.dice.legends.view.gameplay.components
{
    public class TableDie : MonoBehaviour
    {
        public int Face { get; private set; }

        /// <summary>
        /// Each face 1 to 6 maps to a fixed local rotation that presents that face.
        /// </summary>
        private static readonly IDictionary<int, Quaternion> Quaternions = new Dictionary<int, Quaternion>
        {
            { 1, Quaternion.Euler(270,0, 0)},
            { 2, Quaternion.Euler(0, 0, 0)},
            { 3, Quaternion.Euler(0, 90, 0)},
            { 4, Quaternion.Euler(180, 0, 0)},
            { 5, Quaternion.Euler(0, 270, 0)},
            { 6, Quaternion.Euler(90,0, 0)},
        };

        public void SetFace(int value)
        {
            // Values outside 1 to 6 throw before Face or the rotation change, so the die keeps its
            // previous state.
            if (value < 1 || value > 6)
                throw new ArgumentException();

            Face = value;

            transform.localRotation = Quaternions[value];
        }

    }
}
