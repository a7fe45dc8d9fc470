/*
 * Adds this component's view-mode flags to the shared AppState on Start. On destroy it removes
 * only those bits, leaving other views' flags set, and then broadcasts the interface unlock event.
 */
using UnityEngine;

public class AppUiViewInit : MonoBehaviour
{
    public MageAppUIViewMode mode = MageAppUIViewMode.DummyView;

    void Start()
    {
        AppState appState = GlobalSingletonBehaviour<AppState>.instance;

        appState.uiViewMode |= mode;
    }

    void OnDestroy()
    {
        AppState appState = GlobalSingletonBehaviour<AppState>.instance;
        appState.uiViewMode &= ~mode;
        PlayMakerFSM.BroadcastEvent("Interface/UnLock");
    }

}
