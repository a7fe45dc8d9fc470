/*
 * Opens the store page for the app's full version when tapped, optionally behind a parental gate,
 * then asks GFVController to close its view. DoBreakTouch first blocks the tap for a disabled or
 * locked widget or an open UI view. When the full version is tracked and already installed, it
 * broadcasts a request for a different view instead. Analytics events record both the tap and the
 * store opening.
 */
using System.Collections.Generic;

using FullInspector;
using UnityEngine;
using UnityEngine.Analytics;
using SysUtilsProxy = MageMeSys.UtilsProxy;


[DisallowMultipleComponent]
public class GetFullVersionButton : ButtonWidget {

    [InspectorCategory("Action")] [InspectorMargin(16)]
    [InspectorHeader("Переход в стор на полную версию приложения")]
    public bool checkShowUIView;
    [InspectorCategory("Action")] [InspectorTooltip("Если false то позволяет блокировать обработку Touch через AppState.instance.lockWidgets")]
    public bool ignoreLockWidget;
    [InspectorCategory("Action")] [InspectorShowIf("usingPlayMaker")] [InspectorTooltip("Отпралять сообщение в PM: MG_GFV_BUTTON_DO_TOUCH")]
    public bool broadcastDoTouchPMEvent;
    [InspectorCategory("Action")]
    public bool checkFullVersion = true;

    private bool StartFVT() {
        var app = AppSettings.instance;
        if (!app.appInfo.trackFullVersion) {
            return false;
        }
        // Returning true here both requests the mg_fvtAction view and blocks this tap, so the
        // store is not opened when the full version app is already installed.
        if (SysUtilsProxy.AppIsInstalled(app.appInfo.GetFullVersionAppUrl())) {
            Messenger.Broadcast("mg_fvtAction", FVTAction.CreateUIView);
            return true;
        }
        return false;
    }

    protected override bool DoBreakTouch() {
        var si = GlobalSingletonBehaviour<AppState>.instance;
        if (!widgetSettings.canExecute || (checkShowUIView && si.isShowUIView) 
            || (si.lockWidgets && !ignoreLockWidget)) {
            return true;
        }
        return checkFullVersion && StartFVT();
    }

    protected override void DoTouch() {
        string eventName = GetType().Name;
		GameObject sender = GlobalSingletonBehaviour<GFVController>.instance.senderEvent;
        string targetName = gameObject.name;
        if (sender != null) {
            // Example: with a sender named Menu, events are logged as GetFullVersionButton-Menu;
            // without a sender, under the type name alone.
            eventName = eventName + "-" + sender.name;
        }
        targetName = targetName.ToUnityAnalytics();
        Analytics.CustomEvent(eventName, new Dictionary<string, object>
            {
                { "target", targetName },
                { "action", "touch" }
            });
        // With the parental gate on, the open event, store link, close message and PlayMaker event
        // run only inside the gate's callback; the touch event above is logged either way.
        if (widgetSettings.parentalGate) {
            GlobalSingletonBehaviour<AppState>.instance.parentalGateSvc
                .CreateUIView(p => {
                    Analytics.CustomEvent(eventName, new Dictionary<string, object>
                        {
                            { "target", targetName },
                            { "action", "open" }
                        });
                    MgCommonUtils.OpenUriWithAudit(this, AppSettings.instance.appInfo.GetFullVersionUri());
                    Messenger.Broadcast("mg_gfvCloseUIView");
                    if (broadcastDoTouchPMEvent) {
                        PlayMakerFSM.BroadcastEvent("MG_GFV_BUTTON_DO_TOUCH");
                    }
                });
        } else {
            Analytics.CustomEvent(eventName, new Dictionary<string, object>
                {
                    { "target", targetName },
                    { "action", "open" }
                });
            MgCommonUtils.OpenUriWithAudit(this, AppSettings.instance.appInfo.GetFullVersionUri());
            Messenger.Broadcast("mg_gfvCloseUIView");
            if (broadcastDoTouchPMEvent) {
                PlayMakerFSM.BroadcastEvent("MG_GFV_BUTTON_DO_TOUCH");
            }
        }
    }
}
