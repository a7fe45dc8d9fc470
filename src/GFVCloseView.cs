/*
 * Closes the Get Full Version view on a tap or on the Escape key. It logs a close event under the
 * GetFullVersionButton type name and broadcasts mg_gfvCloseUIView, which GFVController handles.
 * Taps are ignored while the controller is already closing.
 */
using System.Collections.Generic;

using FullInspector;
using UnityEngine;
using UnityEngine.Analytics;

[DisallowMultipleComponent]
public class GFVCloseView : ButtonWidget {
	[InspectorCategory("Action")] [InspectorMargin(16)]
	[InspectorHeader("Закрытие Get Full Version UIView:")]
    public bool callUnloadAssets;

    protected override bool DoBreakTouch() {
        bool isBreak = base.DoBreakTouch();
        if (!isBreak) {
            isBreak = GlobalSingletonBehaviour<GFVController>.instance.isClosingView;
        }
        return isBreak;
    }

    protected override void DoTouch() {
		if (GlobalSingletonBehaviour<GFVController>.instance.isClosingView) return;
        Analytics.CustomEvent(typeof(GetFullVersionButton).Name, new Dictionary<string, object>
            {
                { "action", "close" }
            });
        Messenger.Broadcast("mg_gfvCloseUIView");
    }

    protected override void DoDestroy() {
        if (callUnloadAssets) {
            Resources.UnloadUnusedAssets();
        }
    }

    private void Update() {
        // Escape is ignored while the parental gate is shown; ResetInputAxes clears this frame's
        // input so other scripts do not also act on the same key.
        if (Input.GetKeyUp(KeyCode.Escape) && !GlobalSingletonBehaviour<AppState>.instance.isShowParentalGate) {
            Input.ResetInputAxes();
            Touch();
        }
    }
}
