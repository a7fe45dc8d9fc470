/*
 * Sets AppState's scroll-break flag while this object exists and clears both it and the widget
 * lock on destroy. An object named InAppMenu also clears the widget lock on every frame.
 */
using UnityEngine;

namespace Assets.Scripts.Lornetra
{
    public class InterfaceUnlockOnDestroy : MonoBehaviour
    {
        void OnDestroy()
        {
            GlobalSingletonBehaviour<AppState>.instance.breakScroll = false;
            GlobalSingletonBehaviour<AppState>.instance.lockWidgets = false;
        }

        void Awake()
        {
            GlobalSingletonBehaviour<AppState>.instance.breakScroll = true;
        }

        void Update()
        {
            if (gameObject.name == "InAppMenu")
                GlobalSingletonBehaviour<AppState>.instance.lockWidgets = false;
        }
    }
}
