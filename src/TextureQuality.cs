/*
 * Chooses a texture quality tier by comparing the screen height with each tier's reference height,
 * and returns that tier's width and height pair.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace com.telrania.dice.legends
{
    public class TextureQuality
	{
        public enum Quality { SD, LD };

        static readonly IDictionary<Quality, int[]> _resolutions = new Dictionary<Quality, int[]>
        {
            { Quality.SD, new int[] { 1620, 1080 } },
            { Quality.LD, new int[] {  960,  640 } }
        };

        /// <summary>
        /// Returns a new array on every call, so callers may change it freely.
        /// </summary>
        public static int[] ReferenceResolution
        {
            get { return new int[] { 3240, 2160 }; }
        }

        /// <summary>
        /// Returns the shared array stored in the table, so changing it changes it for every
        /// caller.
        /// </summary>
        public int[] GetResolution(Quality quality)
        {
            return _resolutions[quality];
        }

        public int[] GetResolution()
        {
            return GetResolution(GetQuality(Screen.width, Screen.height));
        }

        public Quality GetQuality(int screenWidth, int screenHeight)
        {
            // Starts at float.MaxValue so that the first finite difference wins, with SD as the
            // fallback.
            float minDif = float.MaxValue;
            Quality selected = Quality.SD;

            foreach (var pair in _resolutions)
            {
                // Only the height decides. With a 720-pixel screen, SD gives |1 - 1080/720| = 0.5
                // and LD gives |1 - 640/720| ≈ 0.11, so LD is chosen; at 900 pixels SD (0.2) beats
                // LD (about 0.29).
                var dif = Mathf.Abs(1f - (float)pair.Value[1] / (float)screenHeight);
                // Because of >=, the entry met first keeps a tie. A height of 0 makes every
                // difference infinite, so SD is returned.
                if (dif >= minDif)
                {
                    continue;
                }

                minDif = dif;
                selected = pair.Key;
            }

            return selected;
        }
    }
}
