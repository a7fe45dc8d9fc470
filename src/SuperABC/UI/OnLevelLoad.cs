/*
 * On Awake, broadcasts the level type as an int through Messenger and fades the screen in over 1.3
 * s. It prints a warning first when the type is None.
 */
using UnityEngine;

namespace SuperABC.UI
{
    public class OnLevelLoad : MonoBehaviour
    {
        public LevelType levelType;

        private void Awake()
        {
            if (levelType == LevelType.None)
                print(string.Format("OnLevelLoad: Current type is {0}. Please, choose correct level;", levelType));

            Messenger.Broadcast("LevelTypeEvent", (int)levelType);

            MgScreenFaderController.Run(Mage.Effects.MageAppFadingMode.In, 1.3f);
        }

        private void OnAnalytics() 
        {
        }
    }
}
