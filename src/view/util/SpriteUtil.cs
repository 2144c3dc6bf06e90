using UnityEngine;

namespace com.telrania.dice.legends.view.util
{
    /// <summary>
    /// Sprite helpers for avatars and other pictures drawn in square frames.
    /// </summary>
    public static class SpriteUtil
    {
        /// <summary>
        /// Crops the centred square of the texture, pivoted at its centre. For example, 200x100
        /// gives side 100 and a rect starting at (50, 0). No texture gives no sprite, which clears
        /// the picture.
        /// </summary>
        public static Sprite CreateSquareSprite(Texture2D texture)
        {
            if (texture == null)
                return null;
            var side = Mathf.Min(texture.width, texture.height);
            return Sprite.Create(texture,
                new Rect((texture.width - side) / 2f, (texture.height - side) / 2f, side, side),
                new Vector2(0.5f, 0.5f));
        }
    }
}
