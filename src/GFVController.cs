/*
 * Owns the single Get Full Version view: it instantiates the view prefab for the current language
 * on a create message and sets its mode bits in AppState.uiViewMode. On a close message it waits a
 * configured time, then destroys the view and clears those bits. The closing flag spans the whole
 * wait, so repeated close requests and GFVCloseView taps are ignored until the release finishes.
 * The sender given at creation is kept for GetFullVersionButton's analytics.
 */
using UnityEngine;
using UnityEngine.Analytics;

using SysUtilsProxy = MageMeSys.UtilsProxy;

public class GFVController : GlobalSingletonBehaviour<GFVController> {

    private GameObject _gfvUIViewInstance ;
	private MageAppUIViewMode _gfvUIViewMode;
    private GameObject _senderEvent;

    private bool CreateUIView(GameObject parentUIView, GameObject sender) {
        // Only one view at a time: an existing instance or a nonzero recorded mode makes creation
        // fail.
        if (_gfvUIViewInstance != null || _gfvUIViewMode != 0) {
            return false;
        }
        var uris = AppSettings.instance.iap.getFullVersionUriPrefabs;
        var sgUri = uris.SafeGetByDefKey(GlobalSingletonBehaviour<AppState>.instance.currentLang, 
                                AppSettings.instance.ui.defaultLang);
        GameObject prefab = Resources.Load(sgUri) as GameObject;
        if (prefab == null) {
            return false;
        }
        _gfvUIViewInstance = Object.Instantiate (prefab);
        _gfvUIViewMode = AppSettings.instance.iap.getFullVersionViewMode;
		GlobalSingletonBehaviour<AppState>.instance.uiViewMode |= _gfvUIViewMode;
        _gfvUIViewInstance.name = prefab.name;
        _senderEvent = sender;
        // Assigning transform.parent keeps the world position, so local position and scale are
        // reset to the prefab's values to place the view relative to the parent.
        if (parentUIView) {
			_gfvUIViewInstance.transform.parent = parentUIView.transform;
            _gfvUIViewInstance.transform.localPosition = prefab.transform.localPosition;
            _gfvUIViewInstance.transform.localScale = prefab.transform.localScale;
		}
        return true;
    }

    void OnCreateUIView(GameObject parentUIView, GameObject sender = null) {
        bool bOk = CreateUIView(parentUIView, sender);
        // The result is broadcast even on failure, so listeners learn whether a view appeared.
        Messenger.Broadcast("mg_gfvShowUIView", bOk);
    }

    private bool __isclosing;
    public bool isClosingView {
        get {
            return __isclosing;
        }
    }

    void OnCloseUIView() {
        if (__isclosing || _gfvUIViewInstance == null) return;
        __isclosing = true;

        var fi = AppSettings.instance.iap;
        if (fi.broadcastPMEvents) {
            PlayMakerFSM.BroadcastEvent("MG_GFV_BEFORE_CLOSE_UIVIEW");
        }
        // Destruction and the after-close messages wait for timeWaitBeforeClose; __isclosing is
        // cleared once the callback runs, whatever RealaseUIView returns.
        StartCoroutine(MgCoroutineHelper.WaitThenCallback(fi.timeWaitBeforeClose, () => {
            if (RealaseUIView()) {
                Messenger.Broadcast("mg_gfvAfterCloseUIView");
                if (fi.broadcastPMEvents) {
                    PlayMakerFSM.BroadcastEvent("MG_GFV_CLOSE_UIVIEW");
                }
            }
            __isclosing = false;
        }));
    }

    // значением true выполнен RealaseUIView
    public bool RealaseUIView() {
        _senderEvent = null;
        var si = GlobalSingletonBehaviour<AppState>.instance;
        si.uiViewMode &= ~_gfvUIViewMode;
        // The result follows the recorded mode, not the instance: with a configured view mode of
        // zero the view is still destroyed but false is returned, so OnCloseUIView sends no
        // after-close events.
        bool isMode = _gfvUIViewMode != 0;
        _gfvUIViewMode = 0;
        if (_gfvUIViewInstance != null) {
            Destroy(_gfvUIViewInstance);
            _gfvUIViewInstance = null;
        }
        return isMode;
    }

    public GameObject senderEvent {
        get {
            return _senderEvent;
        }
    }

    public GameObject uiView {
        get {
            return _gfvUIViewInstance;
        }
    }

    protected override void DoAwake() {
        Messenger.AddListener<GameObject, GameObject>("mg_gfvCreateUIView", OnCreateUIView);
		Messenger.AddListener("mg_gfvCloseUIView", OnCloseUIView);
    }

    protected override void DoDestroy() {
        if (Messenger.eventTable.ContainsKey("mg_gfvCreateUIView")) {
            Messenger.RemoveListener<GameObject, GameObject>("mg_gfvCreateUIView", OnCreateUIView);
        }
        if (Messenger.eventTable.ContainsKey("mg_gfvCloseUIView")) {
            Messenger.RemoveListener("mg_gfvCloseUIView", OnCloseUIView);
        }
    }
}
