using UnityEngine;

namespace SuperABC.MiniGames.SwimCatch
{
    /// <summary>
    /// Size and swimming room of a character in the swim catch game.
    /// </summary>
    public static class SwimCatchCharacterParams
    {
        /// <summary>
        /// The scale that makes the character a third of the screen high, mirrored as it was.
        /// </summary>
        public static Vector3 GetScale(string name, Transform character)
        {
            Bounds bounds = Assets.Scripts.Lornetra.GetBoundsSize.Instance.GetBounds(character);
            Vector3 scale = character.localScale;
            if (bounds.size.y <= 0f)
            {
                return scale;
            }
            float factor = Camera.main.orthographicSize * 2f / 3f / bounds.size.y;
            return new Vector3(scale.x * factor, scale.y * factor, scale.z);
        }

        /// <summary>
        /// How far the character may swim from the centre: a screen's half size beyond the edge,
        /// less its own half size.
        /// </summary>
        public static void SetCorrectBordersForCharacter(string name, out Vector2 maxStarPos, float cameraHeight, float cameraWidth, Bounds characterBounds)
        {
            maxStarPos = new Vector2(cameraWidth - characterBounds.extents.x, cameraHeight - characterBounds.extents.y);
        }
    }
}
