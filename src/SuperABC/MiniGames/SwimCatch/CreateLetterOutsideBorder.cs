using UnityEngine;

namespace SuperABC.MiniGames.SwimCatch
{
    /// <summary>
    /// Spawns the letter to catch beyond the screen edge in front of a player who swam out past the
    /// screen border.
    /// </summary>
    public class CreateLetterOutsideBorder
    {
        private const float zPos = -5000f;
        private static CreateLetterOutsideBorder _instance;

        public static CreateLetterOutsideBorder instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CreateLetterOutsideBorder();
                }
                return _instance;
            }
        }

        public void Create(Vector3 playerPosition)
        {
            SwimCatchLogic logic = SwimCatchLogic.Instance;
            Camera cam = Camera.main;
            logic.GenerateLetterName(true);
            GameObject letter = logic.CreateLetterWithSkin();
            letter.transform.localPosition = logic.freezeX
                ? new Vector3(cam.orthographicSize * cam.aspect + 200f, playerPosition.y, zPos)
                : new Vector3(playerPosition.x, cam.orthographicSize + 200f, zPos);
        }
    }
}
