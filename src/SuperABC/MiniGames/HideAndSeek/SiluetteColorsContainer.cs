/*
 * Hands out silhouette colour pairs from one lazily created shared instance, drawing at random
 * without replacement and refilling the pool with the same six pairs when empty, so no pair
 * repeats within a round of six.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SuperABC.MiniGames.HideAndSeek
{
    public class SiluetteColorsContainer : ScriptableObject
    {
        private static SiluetteColorsContainer instance;
        private List<ColorsStruct> colors = new List<ColorsStruct>();

        public static SiluetteColorsContainer Instance
        {
            get
            {
                if (instance == null)
                {
                    // Made in memory, not loaded from an asset, so the pool starts empty and fills
                    // on the first draw.
                    instance = CreateInstance<SiluetteColorsContainer>();
                }
                return instance;
            }
        }

        public ColorsStruct GetRandomColor()
        {
            if (colors.Count == 0)
            {
                InitializeCollection();
            }
            // The int overload excludes the upper bound, so with six pairs rnd is 0 to 5.
            int rnd = Random.Range(0, colors.Count);
            ColorsStruct colorToBeReturned = colors[rnd];
            // After six draws the pool is empty and the next call refills it.
            colors.RemoveAt(rnd);
            return colorToBeReturned;
        }

        private void InitializeCollection()
        {
            colors.Add(new ColorsStruct(new Color(0.54f, 0.99f, 0.95f), new Color(0.0f, 0.76f, 0.98f)));
            colors.Add(new ColorsStruct(new Color(1.0f, 0.62f, 0.74f), new Color(1.0f, 0.30f, 0.53f)));
            colors.Add(new ColorsStruct(new Color(1.0f, 0.98f, 0.40f), new Color(1.0f, 0.66f, 0.0f)));
            colors.Add(new ColorsStruct(new Color(1.0f, 0.74f, 0.24f), new Color(1.0f, 0.40f, 0.28f)));
            colors.Add(new ColorsStruct(new Color(0.81f, 1.0f, 0.36f), new Color(0.00f, 0.85f, 0.53f)));
            colors.Add(new ColorsStruct(new Color(0.83f, 0.60f, 1.0f), new Color(0.57f, 0.31f, 1.0f)));
        }
    }
}
